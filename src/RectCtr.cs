/*
 * Holds a normalized scene rectangle measured from the top-left and converts it into a screen
 * pixel rectangle with a bottom-left origin for capturing.
 */
using UnityEngine;

public class RectCtr
{
	static RectCtr _rectctr;
	Rect _rect = new Rect();
	
	public RectCtr(){	}
	public RectCtr(Rect _r)
	{
		_rect = _r;
	}
	
	public static RectCtr Instance {
		get {
			if (_rectctr != null)
				return _rectctr;
			
			// The default is full width with a height of width/height, so on a 1080×1920 screen it
			// is 0.5625, a square as wide as the screen.
			_rectctr = new RectCtr(new Rect(0,0,1,((float)Screen.width / (float)Screen.height)));
			return _rectctr;
		}
	}
	
	public Rect SceneRect{
		get{
			return _rect;
		}
		set{
			_rect = value;
		}
	}
		
	public Rect GetCaptureRect(){
		
		//size		
		float width = Screen.width * _rect.width;
		float height = Screen.height * _rect.height;

		float x = _rect.x * Screen.width;
		// Flips y from a top origin to a bottom origin: for 1080×1920 and the default rect, height
		// is 1080 and y is 1920 - 1080 = 840, which is the top square.
		float y = (1-_rect.y) * Screen.height - height;
		
		return new Rect (x, y, width, height);
	}
}
