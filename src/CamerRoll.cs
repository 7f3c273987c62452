using UnityEngine;
using System.Collections;

public class CamerRoll : MonoBehaviour {
	public float orthoZoomSpeed = 5.0f;        // The rate of change of the orthographic size in orthographic mode.
	public float minX = 0.0f;
	public float maxX = 0.0f;
	public float minY = 0.0f;
	public float maxY = 0.0f;

	private float bottomMapCloudsSpace = 0.0f;

	/// <summary>
	/// Replaced by the real camera-to-map offset in onCameraMoved when a "Map" object exists.
	/// </summary>
	private Vector3 cameraOffset = new Vector3(10f,10f,10f);
	private Vector3 pos;
	private Vector3 dragStart;
	private bool wasDown = false;
	private GameObject map;
	private float mapX;
	private float mapY;
	//default value
	public float xOffset = 3.63f;
	public float downSize = 0.4f;
	private SpriteRenderer spriteBounds;

	float vertExtent;
	float horzExtent;

	float previousVertExtent = 0;

	void calculateScrollBorders(){
		// Limits keep the camera view inside the map: with map width 40 and horzExtent 8, x is
		// held in -12..12.
		minX = horzExtent - mapX/2;
		maxX = mapX / 2 - horzExtent;
		// The lower limit is stretched by the cloud strip so the camera can scroll down over the
		// bottom clouds.
		minY = vertExtent - (mapY/2 + bottomMapCloudsSpace);
		maxY = mapY / 2 - vertExtent;
	}

	void Start(){
		// The offset has to be taken before the limits are computed and before any drag uses it.
		onCameraMoved ();
		onCameraLimits ();
	}

	void onCameraLimits(){
		GameState gameState = GameStateSingleton.getInstance();

		vertExtent = Camera.main.GetComponent<Camera>().orthographicSize;
		// Half of the visible width in world units, from the half height and the screen aspect
		// ratio.
		horzExtent = vertExtent * Screen.width / Screen.height;

		RecalculateMapBorders ();
	}

	//Wywolaj kiedy zmieni sie obiekt kamery takie jak jego rozmiat, wielkosc planszy zeby prawidlowo obliczyl granice wyswietlanego obrazu.
	public void onCameraMoved(){
		map = GameObject.Find ("Map");
				
		if (map) {
			cameraOffset = this.transform.position - map.transform.position;
		}
	}

	public static bool active = true;

	bool startDrag = false;
	bool mapTouch = false;
	bool cameraIsMoving = false;

	public bool CameraIsMoving {
		get {
			return cameraIsMoving;
		}
	}

	//moving camera, zooming
	public void Update() {

		//szybkie wyjscie z gory jesli flaga ustawiona
		if (DisablePanelRoll.checkFlag ()) {
			// Panning stays blocked until every finger and the mouse button are released, so a
			// held press cannot start a drag.
			if(Input.touchCount == 0 && !Input.GetMouseButton(0))
				DisablePanelRoll.toggleFlag(false);
			else
				//jesli mamy trzymany nie wychodz z metody
				return;
		}

		if (UICamera.hoveredObject != null) {
			// Touches that begin on any UI element other than the root turn panning off; a touch
			// that began on the map keeps it on.
			if (UICamera.hoveredObject.name != "UI Root" && !mapTouch)
				active = false;

			if (Input.touchCount <= 0 && !Input.GetMouseButton(0)) {
				active = true;
				mapTouch = false;
			}

			if ((Input.GetMouseButton(0) && UICamera.hoveredObject.name == "UI Root")
			    	|| (Input.touchCount > 0 && UICamera.hoveredObject.name == "UI Root")) {
				mapTouch = true;
			}
		}

		//poruszanie myszka po menu dzialalo wczesniej przez to pole (EventSystem)
		if (!GamePlay.onGui && active 
		    	&& GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled) {
		
			//sprawdzenie czy trwa ruch botów
			GameState gameState = GameStateSingleton.getInstance();
			// Ignores camera input while a non-human player is taking its turn.
			if(!gameState.playersOrderInfo[gameState.currentPlayer].isHuman)
				return;
			
			//desktop
			if (Input.GetButton ("Fire1") && Input.touchCount == 0) {
				Camera.main.transform.Translate (Vector3.right * -Input.GetAxis ("Mouse X") * 0.5f);
				Camera.main.transform.Translate (transform.up * -Input.GetAxis ("Mouse Y") * 0.5f, Space.World);
			}

			//tablet
			
			
			bool down = Input.touchCount == 1;
			
			if(Input.touchCount > 0 && Input.touchCount < 2) {				
				// Re-reads the offset each frame so moves made elsewhere do not snap back when the
				// drag is applied.
				onCameraMoved ();
				
				if (Input.GetTouch (0).phase == TouchPhase.Began) {
					dragStart = Camera.main.ScreenToWorldPoint (new Vector3 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y, 1));
					
					startDrag = true;
				} else if (Input.GetTouch (0).phase == TouchPhase.Moved && startDrag == true) {
					
					Vector3 pos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y, 1));
					
					Vector3 move = dragStart - pos;
					
					// Adds the drag distance to the offset, and the camera is then placed relative
					// to the map instead of being moved directly.
					cameraOffset = cameraOffset + move;
				}
				
				this.transform.position = map.transform.position + cameraOffset;
				
			}
			
			
			wasDown = down;
		
		
		
		//tzw szczyptanie dwoma palcami
		if (Input.touchCount == 2) {
			
			// Stops a one-finger drag that turns into a pinch from jumping when one finger lifts.
			startDrag = false;
			
			// Store both touches.
			Touch touchZero = Input.GetTouch(0);
			Touch touchOne = Input.GetTouch(1);
			
			// Find the position in the previous frame of each touch.
			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
			
			// Find the magnitude of the vector (the distance) between the touches in each frame.
			float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
			float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
			
			// Find the difference in the distances between each frame.
			float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
			
			if (GetComponent<Camera>().orthographic) {
				// Fingers moving apart make the difference negative, which shrinks the size and
				// zooms in.
				GetComponent<Camera>().orthographicSize += (deltaMagnitudeDiff * orthoZoomSpeed)/100.0f;
			
				//ograniczenia, ktore uniemozliwiaja oddalenie (i przybicienie) na max kamery
				GetComponent<Camera>().orthographicSize = Mathf.Max(GetComponent<Camera>().orthographicSize, 5.0f);
				// Size is kept between 5 and 22 whatever the pinch speed.
				GetComponent<Camera>().orthographicSize = Mathf.Min(GetComponent<Camera>().orthographicSize, 22.0f);
				
				//reset tryby ograniczonego zoomu
				GoodsPlaceOnClick.lerpZoomOut = GetComponent<Camera>().orthographicSize;
				}
			
			}
			
		}
	} //End Update

	void LateUpdate() {

		//Dostosowanie zakresu mapy do rozdzielczosci i zoomu kamery.
		if (previousVertExtent != Camera.main.GetComponent<Camera>().orthographicSize) {
			
			vertExtent = Camera.main.GetComponent<Camera>().orthographicSize;		
			previousVertExtent = vertExtent;
			
			horzExtent = vertExtent * Screen.width / Screen.height;
			
			calculateScrollBorders ();
		}
		
		//ogranicza poruszanie kamera i wyswietla nie szare pole a okno gry
		//for tablet
		Vector3 panBounds = transform.position;
		// Clamping in LateUpdate runs after every move this frame, including drags and the
		// animated moves.
		panBounds.x = Mathf.Clamp(panBounds.x, minX, maxX);
		panBounds.y = Mathf.Clamp(panBounds.y, minY, maxY);
		transform.position = panBounds;
		
	}

	//Animuje przejœcie wskazan¹ pozycje na œrodek kamery
	public IEnumerator moveCameraToNewPosition(Vector3 newPosition){

		cameraIsMoving = true;

		//wystarczaj¹ca roznica pomiedzy nowa wspolrzedna a stara wiec kamera jest daleko
		Vector3 oldCameraPosition = new Vector3 (1f, 1f, -2f);

		//od 1 do 50 100-50
		//od 0 do -40 slider
		float moveSpeed = 50 + (-40 * PlayerPrefs.GetFloat ("SliderValue"));

		bool camMove = true;

		//sprawdzenie czy kamera nie jest za daleko
		Vector3 viewportPosition = GetComponent<Camera>().WorldToViewportPoint(newPosition);

		// No move when the target already sits inside the central part of the viewport.
		if(viewportPosition.x > 0.15f && viewportPosition.y > 0.34f && viewportPosition.y < 0.75f && viewportPosition.x < 0.78f)
			camMove = false;


		// Stops once a step no longer changes the position, which happens at the target or at a
		// clamped limit.
		while (oldCameraPosition != Camera.main.transform.position && camMove) {
			oldCameraPosition = Camera.main.transform.position;

			Camera.main.transform.position = Vector3.MoveTowards (
				Camera.main.transform.position, new Vector3(Mathf.Clamp (newPosition.x, minX, maxX),
				                                            Mathf.Clamp (newPosition.y, minY, maxY),
				                                            -10), Time.deltaTime * moveSpeed);


			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForEndOfFrame();
		cameraIsMoving = false;
	}

	//Obliczenia do prawidlowego wyswietlania kamery, wywolac zawsze przy zmianie obrazu.
	public void RecalculateMapBorders(){

		//odnajdywanie rozmiaru mapy
		//szerokosc i szeroksc mapy, x i y odpowiednio
		mapX = GameObject.Find("Map").GetComponent<RectTransform>().rect.width;
		mapY = GameObject.Find("Map").GetComponent<RectTransform>().rect.height;

		RectTransform cloudsTransform = GameObject.Find ("BottomMapClouds").GetComponent<RectTransform> ();
		// Only the part of the clouds below the map counts, and it is never negative.
		bottomMapCloudsSpace = Mathf.Max(0, cloudsTransform.rect.height - cloudsTransform.anchoredPosition.y);

		calculateScrollBorders ();
	}
}
