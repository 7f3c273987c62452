/*
 * Sizes both labels to the wider one's width, at least minWidth, in a single pass once this widget
 * becomes visible.
 */
using UnityEngine;

public class ResizeBtns : MonoBehaviour {

	public UILabel b1, b2;
	private UIWidget widget;
	private bool btnsResized;
	private int minWidth = 300;

	// Use this for initialization
	void Start () {
		widget = GetComponent<UIWidget> ();
	}

	private void resizeBtn(){

		// With widths 180 and 240 this picks 240, which is then raised to 300; with 420 and 350 it
		// picks 420. Equal widths keep b1's width.
		int newWidth = b1.width;
		if (b1.width > b2.width) {
			newWidth = b1.width;
		}else if(b1.width < b2.width){
			newWidth = b2.width;
		}
		if(newWidth < minWidth){
			newWidth = minWidth;
		}

		b1.overflowMethod = UILabel.Overflow.ClampContent;
		b2.overflowMethod = UILabel.Overflow.ClampContent;

		b1.width = newWidth;
		b2.width = newWidth;

		btnsResized = true;
	}
	
	// Update is called once per frame
	void Update () {
		// btnsResized stops the resize from running again after the first visible frame.
		if(widget.alpha > 0f && !btnsResized){
			resizeBtn();
		}
	}
}
