using UnityEngine;

/// <summary>
/// Generic input button: reacts to its key, a touch or the left mouse button, then raises events
/// and optionally sends messageName to targetObject.
/// </summary>
public class Przycisk : MonoBehaviour 
{
		//this object can be used as a generic input button
		//just throw it on the object as a script object, then at the start of the game your scripts can listen to the events for this object
		//otherwise it should be sufficient to specify to the functions that need to be called on events

		public string messageName = string.Empty;
		public Camera viewCamera;
		public KeyCode keyResponder;
		public Collider buttonCollider;
		public GameObject targetObject;
		public bool disableSound;
		public tk2dBaseSprite sprite;
		public tk2dBaseSprite icon;

		public delegate void ButtonHandlerDelegate(Przycisk source);
		public event ButtonHandlerDelegate ButtonPressedEvent;
		public event ButtonHandlerDelegate ButtonAutoFireEvent;
		public event ButtonHandlerDelegate ButtonDownEvent;
		public event ButtonHandlerDelegate ButtonUpEvent;

		//internal flags
		private bool buttonDown;
		private bool buttonPressed;
		private bool dragged;
		private Vector3 pressPosition;
	
		//current fingerId, or -1 if not touch based
		private int touchId;
		public bool buttonDisabled;
		//position of last known touch/click for button
		public Vector3 cursorPosition = Vector3.zero;
		//if the cursor i still active
		private bool cursorActive = true;

		void OnEnable()
		{
				//button off by default
				buttonDown = false;
		}

		void Start()
		{
				// Camera lookup order is the nearest ancestor with a Camera, then the tk2d camera,
				// then Camera.main.
				if(viewCamera == null) {
						Transform parent = this.transform;
						while(parent && parent.GetComponent<UnityEngine.Camera>() == null) {
								parent = parent.parent;							
						}
						if(parent && parent.GetComponent<UnityEngine.Camera>() != null) {
								viewCamera = parent.GetComponent<UnityEngine.Camera>();
						}
						if(viewCamera == null && tk2dCamera.Instance) {
							viewCamera = tk2dCamera.Instance.GetComponent<UnityEngine.Camera>();
						}
						if(viewCamera == null) {
								viewCamera = UnityEngine.Camera.main;
						}
				}
				//if there is no collider associated with the button then we'll add one for you
				buttonCollider = GetComponent<Collider>();
				// Any collider already assigned in the inspector is replaced by the one on this
				// object, and a thin box is added if there is none.
				if(buttonCollider == null) {
					BoxCollider box = gameObject.AddComponent<BoxCollider>();
					Vector3 boxSize = box.size;
					boxSize.z = 0.2f;
					box.size = boxSize;
					buttonCollider = box;
				}			
		}

		/// <returns>The point inside collider.</returns>
		/// <param name="pos">Position.</param>
		public bool isPosInsideCollider(Vector3 pos) {
				RaycastHit hit;
				// The ray starts one unit in front of pos along -Z and points toward +Z, so it
				// tests a hit at the given XY position.
				if(buttonCollider.Raycast(new Ray(pos + Vector3.back, Vector3.forward), out hit, 1000.0f)) {
					return true;
				}
				return false;
		}

		public void ClearDelegates()
		{
				ButtonPressedEvent = null;
				ButtonAutoFireEvent = null;
				ButtonDownEvent = null;
				ButtonUpEvent = null;
		}

		/// <param name="block">If set to <c>true</c> block.</param>
		public void BlockButton(bool block) {
			
			if(block) {				
				buttonDisabled = true;
				if(sprite != null) {
					sprite.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
				}
				if(icon != null) {					
					icon.color = new Color(0.5f, 0.5f, 0.5f, 0.8f);
				}
			}
			else {
				buttonDisabled = false;				
				if(sprite != null) {
					sprite.color = Color.white;
				}
				if(icon != null) {
					icon.color = Color.white;
				}
			}
			//just reset button
			cursorActive = false;
			buttonDown = false;
			buttonPressed = false;			
		}


		/// <summary>
		/// Plays the sound.
		/// </summary>
		/// <param name="source">Source.</param>
		private void PlaySound(AudioClip source)
		{
				if(GetComponent<AudioSource>() && source)
				{
						GetComponent<AudioSource>().PlayOneShot(source);
				}
		}

		/// <param name="fingerId">Finger identifier.</param>
		private void HandleButtonPress(int fingerId)
		{
				// A fingerId of -1 means the press came from the mouse or a key rather than a
				// touch.
				touchId = fingerId;
				buttonDown = true;
				cursorActive = true;
				buttonPressed = true;
				// Dragging is judged from the button's own world position, so only moving the
				// button itself can set dragged.
				pressPosition = transform.position; //we use this to detect dragging
				UpdateActiveCursor();
				if(this.ButtonDownEvent != null) {
					ButtonDownEvent(this);
				}
		}

		private void UpdateActiveCursor()
		{
				//find active touch that we're following, or possibly mouse
				if(touchId != -1) {
						bool found = false;
						for(int touchIndex = 0; touchIndex < Input.touchCount; ++touchIndex) {
								Touch touch = Input.GetTouch(touchIndex);
								if(touch.fingerId == touchId) {
										// An ended or cancelled touch leaves found false, and the
										// cursor is then released.
										if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
												//this cursor is no longer valid
												break;
										}									
										cursorPosition = touch.position;
										found = true;							
								}					
						}
						//if we didn't find the touch then release it
						if(!found) {
								cursorActive = false;
						}
				}
				else {
						if(!Input.GetMouseButton(0)) {
								cursorActive = false;
						}
						cursorPosition = Input.mousePosition;
				}
		}

		private void UpdatePressedState()
		{
				//find out if the cursor is pressed/released
				Ray ray = viewCamera.ScreenPointToRay(cursorPosition);
				RaycastHit hit;
				// Pressed only while the cursor is over the collider; moving off it raises
				// ButtonUpEvent, and moving back on raises ButtonDownEvent again.
				bool pressed = buttonCollider.Raycast(ray, out hit, 1000.0f);

				//generate events as nessesary
				if(buttonPressed && !pressed) {
						//released
						if(ButtonUpEvent != null) {
								ButtonUpEvent(this);
						}
						buttonPressed = false;
				} else if(!buttonPressed && pressed) {
						//pushed
						if(ButtonDownEvent != null) {
								ButtonDownEvent(this);
						}
						buttonPressed = true;
				}

				//determine if we've dragged moved far enough from initial position
				if((transform.position - pressPosition).magnitude > 1.0f) {
						dragged = true;
				}
		}
		
		private void HandleCursorReleased()
		{
				if(sprite != null) {					
						sprite.color = Color.white;
				}

				//determine if we were actually pressed the whole time
				if(buttonPressed && !dragged) {
						//ok, we didn't move, so this is still a valid press
						if(!disableSound) {
								// Sound index 0 is the default click in Sounds.soundFiles.
								Sounds.Get().PlaySound(0); //play default click	
						}
						if(targetObject) {
							// The message is sent only when targetObject is set, with this
							// button's GameObject as the argument.
							targetObject.SendMessage(messageName, gameObject);
						}	
						
						if(ButtonUpEvent != null) {
								ButtonUpEvent(this);
						}

						if(ButtonPressedEvent != null) {
								ButtonPressedEvent(this);
						}
				}

				//reset the button
				buttonDown = false;
				dragged = false;
		}


		void Update()
		{
				// A blocked button ignores every kind of input, including its key.
				if(buttonDisabled) {
					return;
				}
				// Input is ignored while the loader reports it is loading; if there is no loader,
				// input is always handled.
				if((AppLoader.instance == null) || (!AppLoader.instance.IsLoading())) {
					//keyboard
					if(UnityEngine.Input.GetKeyDown(keyResponder)) {
						// A key press is an immediate press and release in the same frame, so it
						// fires the click straight away.
						HandleButtonPress(-1);
						HandleCursorReleased();
					}


					//various input methods
					if(buttonDown) {
							UpdateActiveCursor();

							//if the button has been released then we exit
							if(!cursorActive) {
									HandleCursorReleased();
							} else {
									UpdatePressedState();
							}

					} else {
							bool buttonPushedThisFrame = false;

							//check for any new touches
							if(Input.multiTouchEnabled) {
									// Only touches that begin this frame can start a press, and
									// the first one that hits the collider wins.
									for(int touchIndex = 0; touchIndex < Input.touchCount; ++touchIndex) {
											Touch touch = Input.GetTouch(touchIndex);
											if(touch.phase != TouchPhase.Began) {
													continue;
											}
											Ray ray = viewCamera.ScreenPointToRay(touch.position);
											RaycastHit hit;
											if(buttonCollider.Raycast(ray, out hit, 1000.0f)) {												
													HandleButtonPress(touch.fingerId);
													buttonPushedThisFrame = true;
													break;
											}
									}
							}

							//check for mouse
							if(!buttonPushedThisFrame && UnityEngine.Input.GetMouseButtonDown(0)) {
									Ray ray = viewCamera.ScreenPointToRay(UnityEngine.Input.mousePosition);
									RaycastHit hit;
									if(buttonCollider.Raycast(ray, out hit, 1000.0f)) {										
											HandleButtonPress(-1);
									}
							}
					}
				}				
		}

		/// <returns><c>true</c>, if button selected was ised, <c>false</c> otherwise.</returns>
		public bool IsButtonSelected()
		{
				return buttonDown;
		}		
}
