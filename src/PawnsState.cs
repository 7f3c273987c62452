using UnityEngine;


/// <summary>
/// Plain data holder for one placed piece: its rotation, prefab and grid position.
/// </summary>
public class PawnsState {
	int rotation;
	GameObject prefab;
	int posX, posY;
	public PawnsState(int rot, GameObject s, int x, int y){
		this.setRotation(rot);
		this.setSprite(s);
		this.setPosX( x);		
		this.SetPosY(y);
	}
	public void setRotation(int pos){
		rotation = pos;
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

	public void SetPosY(int y) {
		this.posY = y;
	}
}
