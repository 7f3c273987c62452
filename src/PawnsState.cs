/*
 * Plain holder for one pawn's rotation, GameObject and integer grid position, with getter/setter
 * pairs; the constructor sets all four through the setters, and none of the values is checked.
 */
using UnityEngine;


public class PawnsState {
	int rotation;
	GameObject prefab;
	int posX, posY;
	public PawnsState(int rotation, GameObject sprite, int x, int y){
		this.setRotation(rotation);
		this.setSprite(sprite);
		this.setPosX( x);		
		this.setPosY(y);
	}
	public void setRotation(int newRotation){
		rotation = newRotation;
	}
	public void setSprite(GameObject img){
		prefab = img;
	}
	public int getRotation(){
		return rotation;	
	}
	public GameObject getSprite(){
		return prefab;
	}

	public int getPosX() {
		return posX;
	}

	public void setPosX(int x) {
		this.posX = x;
	}

	public int getPosY() {
		return posY;
	}

	public void setPosY(int y) {
		this.posY = y;
	}
}
