/*
 * A draggable card on a tile grid. It follows the finger through EasyTouch drag events and tracks
 * the nearest tile trigger it overlaps. On release it either places itself with Tile.SetCard or,
 * as a bomb, destroys the tile's placed card; otherwise it returns to its start position. Static
 * fields let only one card follow a drag at a time and record a second pick so a two-finger cancel
 * can end the first drag. SetActiveConnection builds neighbour links, and OnUndo and DestroySelf
 * undo them and ask GridManager to recheck lines.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrinoroMiniJSON;

public class Card : MonoBehaviour 
{				
	public int cardType;

	public bool isBomb;
	public bool isFramePoint;

	//Connections
	public bool linkTop;
	public bool linkRight;
	public bool linkBottom;
	public bool linkLeft;
	
	public bool isActiveConnection;
	
	public ArrayList adjacentConnections = new ArrayList();
	
	public Tile connectedTile;
	
	private Vector3 deltaPosition;
	private Vector3 newPosition;
	private Collider colliderTile;
	
    public Vector3 startPosition;
	
	public tk2dSprite spriteBackground;
	public tk2dSprite spriteCard;
	private BoxCollider boxCollider;
	
	public int handNumber;
	public int uniqueId;
	private GridManager gridManager;

	private float zOffsetFactorDragged = -10f;

	/// <summary>
	/// Shared by all cards: set in OnDragStart and cleared in OnDragEnd. While it is set, every
	/// other card ignores drag start and drag move.
	/// </summary>
	private static Card _currentDraggedCard = null;

	/// <summary>
	/// Set when a second card is picked while a drag is running. OnCancel2Fingers ends the current
	/// drag only when this is set.
	/// </summary>
	private static Card _secondCardDragStarted;

	void Awake()
	{
		
		storedBackgoundSpriteId = spriteBackground.spriteId;
		
		// Sentinel meaning the card has not been dragged yet; SetBackToStartPosition checks x
		// against 666666 to force a hand rearrange.
		startPosition = new Vector3(666666.000f,666666.000f,666666.000f);

		// Frame points never subscribe to drag events. Draggable cards get a kinematic,
		// gravity-free Rigidbody so Unity raises the OnTrigger callbacks without physics moving
		// the card.
		if(!isFramePoint)
		{
			EasyTouch.On_DragStart += OnDragStart;
			EasyTouch.On_DragEnd += OnDragEnd;
			EasyTouch.On_Drag += OnDrag;
			EasyTouch.On_Cancel2Fingers += OnCancel2Fingers;
			
			if(SWProjectSettings.showDebugLog)
			{
				EasyTouch.On_DragEnd2Fingers += (Gesture gesture)=>{Debug.Log("On Drag end 2 fingers " );};
				EasyTouch.On_DragStart2Fingers += (Gesture gesture)=>
				{
					if(gesture.pickedObject == this.gameObject)
					{
						Debug.Log("On Drag start 2 fingers " );
					}
				};
				
				EasyTouch.On_Cancel += (Gesture gesture)=>{Debug.Log("On CANCEL " );};}

			Rigidbody rb = gameObject.AddComponent<Rigidbody>();
			rb.isKinematic = true;
			rb.useGravity = false;

		}
		// Only the root BoxCollider is kept; child box colliders are destroyed so the single
		// collider in boxCollider decides picking and triggers.
		BoxCollider rootCollider = GetComponent<BoxCollider>();
		BoxCollider[] colliders = GetComponentsInChildren<BoxCollider>();
		foreach(BoxCollider c in colliders)
		{
			if(c != rootCollider)
			{
				Destroy(c);
			}
		}
		boxCollider = rootCollider;
	}

	void OnDestroy()
	{
		EasyTouch.On_DragStart -= OnDragStart;
		EasyTouch.On_DragEnd -= OnDragEnd;
		EasyTouch.On_Drag -= OnDrag;
		EasyTouch.On_Cancel2Fingers -= OnCancel2Fingers;
	}
	
	void Start ()
	{
		// A card already placed on a tile starts with its collider off so it cannot be picked
		// again.
		if(connectedTile != null)
		{
			boxCollider.enabled = false;
		}

		if(!isFramePoint && !isBomb && isActiveConnection)
		{
			spriteBackground.SetSprite("kachel-weiss");
		}

		spriteBackground.scale = Vector3.one*GridManager.scaleInactiveConnection;
		
		if(adjacentConnections.Count == 0)
		{
			spriteCard.scale = Vector3.one*GridManager.scaleInactiveConnection;
		}

		gridManager = GridManager.Instance;
	}

	public int templateIndex = -1;
	private int storedBackgoundSpriteId = -1;
	
	void Update ()
	{
		// Frame-point consistency check: the tile must point back at this card. errorSet makes
		// each error log once, and removedFromGame stops the checks. A null frameConnector on the
		// tile is repaired by pointing it here.
		if(errorSet == false && removedFromGame == false)
		if(isFramePoint && connectedTile != null && connectedTile.frameConnector != this)
		{
			errorSet = true;
			Debug.LogError(name + " connected Tile's frameconnector is not this one!");
			if(connectedTile.frameConnector == null)
			{
				Debug.LogWarning("Setting " +connectedTile.name + "'s frameconnector to " + name + " ( fixing! )");
				connectedTile.frameConnector = this;
			}
			else
			{
				Debug.LogWarning(connectedTile.name + "'s frameconnector is " + connectedTile.frameConnector.name);
			}
		}
		
		if(errorSet == false && removedFromGame == false)
		if(isFramePoint && connectedTile == null)
		{
			errorSet = true;
			Debug.LogError(name + " has no connected tile!");
		}
	}
	
	private bool errorSet;
	
	private bool isOnDragged;
	
	private Card lastUndoCard;
	
	/// <summary>
	/// Every card receives every drag start and compares pickedObject. A pick made while another
	/// card is dragged only records this card as the second one, and the next check returns.
	/// </summary>
	void OnDragStart(Gesture gesture)
	{
		if(gesture.pickedObject == this.gameObject)
		if (_currentDraggedCard != null)
		{
			Debug.Log("Second object picked:"+name);
			_secondCardDragStarted = this;

		}

		if(gridManager.isInputLocked || (_currentDraggedCard != null && _currentDraggedCard != this))
			return;

		if (gesture.pickedObject == this.gameObject)
		{
			

			isOnDragged = true;

			startPosition = transform.position;
			
			_currentDraggedCard = this;

			SWDebug.Log("DragStart! "+name);
			// The card moves 10 units along negative z while dragged; startPosition was saved
			// before this shift, so a set-back restores the original z.
			transform.position = transform.position + Vector3.forward * zOffsetFactorDragged; 
			
			Vector3 touchToWordlPoint = gesture.GetTouchToWorldPoint(gesture.pickedObject.transform.position);
			// Offset between touch and card centre, so the card does not jump to the finger;
			// OnDrag subtracts it from each new touch point.
			deltaPosition = touchToWordlPoint - transform.position;

			if(!isBomb)
			{
				// The previous undo card is kept so a failed drop can restore it.
				lastUndoCard = GridManager.Instance.currentUndoCard;
				GridManager.Instance.SetUndoCard(this);
			}

			SoundManager.Instance.OnPickUpCard();
			// Undo stays off during a drag and is turned back on in OnDragEnd unless a line
			// animation is running.
			GridManager.Instance.EnableUndoButton(false);
		}
	}

	private static EasyTouch.DragEnd2FingersHandler dragEnd2FingersHandler;
	private static EasyTouch.TouchCancelHandler cancelHandler;

	/// <summary>
	/// Acts only on the dragged card and only after a second card was picked. The override flag
	/// makes OnDragEnd skip the isOnDragged and input-lock checks and the pickedObject match.
	/// </summary>
	private void OnCancel2Fingers(Gesture gesture)
	{

		if(gesture == null)
		{
			Debug.LogError("Gesture is null!");
			return;
		}

		if(_currentDraggedCard == this && _secondCardDragStarted != null)
		{
			SWDebug.Log("--->Cancel 2 Fingers:"+name);
			overrideOnDragEndAborts = true;
			OnDragEnd(gesture);
			_secondCardDragStarted = null;
		}
	}

	/// <summary>
	/// Also sets forceSetBack, so the card returns to its start even over a free tile. A null
	/// gesture is fine because the override short-circuits the pickedObject check.
	/// </summary>
	public void ForceOnDragEnd()
	{
		SWDebug.Log("Force Drag End:"+name);
		overrideOnDragEndAborts = true;
		forceSetBack = true;
		OnDragEnd(null);
		_secondCardDragStarted = null;
	}

	private bool overrideOnDragEndAborts;
	private bool forceSetBack;
	
	/// <summary>
	/// All cards receive this event; cards not being dragged return at the isOnDragged check unless
	/// the override flag is set.
	/// </summary>
	void OnDragEnd(Gesture gesture)
	{
		if(overrideOnDragEndAborts == false)
		{
			if(isOnDragged == false)
				return;
			
			if(gridManager.isInputLocked)
				return;
		}

		isOnDragged = false;
		
		if(overrideOnDragEndAborts || (gesture != null && gesture.pickedObject == this.gameObject)) 
		{
			SWDebug.Log("DragEnd! "+name);

			overrideOnDragEndAborts = false;

			_currentDraggedCard = null;
			
			// colliderTile is the nearest trigger kept by the OnTrigger callbacks; it is null when
			// the card was dropped over no tile.
			if(colliderTile != null)
			{
				Tile tile = colliderTile.GetComponent<Tile>();


				if(isBomb)
				{
					//Card bombing

					if(!forceSetBack && tile.placedCard != null)
					{
						tile.placedCard.DestroySelf();
						CardsManager.Instance.OnBombCardUsed();
						SoundManager.Instance.OnBombUsed();
						Destroy(gameObject);
					}
					else
					{
						colliderTile = null;
						SetBackToStartPosition();
						SoundManager.Instance.OnCardSetBack();
					}
				}
				else
				{

					// SetCard returning false, or a forced set-back, returns the card and restores
					// the undo card saved at drag start.
					if(!forceSetBack && tile.SetCard(this))
					{
						boxCollider.enabled = false;
						
						CardsManager.Instance.OnCardSet(this);
						
						GridManager.Instance.OnUpdateConnectionsOnCardSet();
						
						SoundManager.Instance.OnCardPlaced();
						
					}
					else
					{
						colliderTile = null;
						SetBackToStartPosition();
						GridManager.Instance.SetUndoCard(lastUndoCard);

						SoundManager.Instance.OnCardSetBack();
					}
				}
			}
			else
			{
				SetBackToStartPosition();
				SoundManager.Instance.OnCardSetBack();

				if(!isBomb)
				{
					GridManager.Instance.SetUndoCard(lastUndoCard);
				}
			}

			if(!GridManager.Instance.IsLineAnimationRunning())
			{
				GridManager.Instance.EnableUndoButton(true);
			}

			forceSetBack = false;
		}

	}
	

	void OnDrag(Gesture gesture)
	{
		if(isOnDragged == false)
			return;
		
		if(gridManager.isInputLocked || (_currentDraggedCard != null && _currentDraggedCard != this))
			return;
		
		if (gesture.pickedObject == this.gameObject) 
		{
			Vector3 touchToWordlPoint = gesture.GetTouchToWorldPoint(gesture.pickedObject.transform.position);
			transform.position = touchToWordlPoint - deltaPosition;
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		// Non-bomb cards ignore tiles tagged Occupied; bombs accept them because they target
		// placed cards.
		if(isBomb == false && collider.tag == "Occupied")
			return;
		
		// Keeps the nearest tile: a new collider replaces the current one only if it is closer.
		// For example, a current tile at 1.2 and a new one at 0.8 make the new one win.
		if(colliderTile == null || Vector3.Distance(collider.transform.position,transform.position) < Vector3.Distance(colliderTile.transform.position,transform.position))
		{
			colliderTile = collider;
		}
	}
	
	void OnTriggerStay(Collider collider)
	{
		if(isBomb == false && collider.tag == "Occupied")
			return;

		if(colliderTile == null || Vector3.Distance(collider.transform.position,transform.position) < Vector3.Distance(colliderTile.transform.position,transform.position))
		{
			colliderTile = collider;
		}
	}
	
	void OnTriggerExit(Collider collider)
	{
		// Clears only the tracked tile. Another overlapped tile is picked up again on its next
		// OnTriggerStay.
		if(collider == colliderTile)
		{
			colliderTile = null;
		}
	}

	/// <summary>
	/// Turns on this card's highlight when called without a partner, when the partner is already
	/// active, or when this is a frame point. The partner is added only to this card's own list;
	/// both cards then rescale.
	/// </summary>
	public void SetActiveConnection(Card connectedCard = null)
	{

		if(connectedCard == null || connectedCard.isActiveConnection || isFramePoint)
		{		
			SetActivationEffect(true);
		}

		
		if(connectedCard != null)
		{		
			if(!adjacentConnections.Contains(connectedCard))
				adjacentConnections.Add(connectedCard);

			UpdateConnectionEffect();
			connectedCard.UpdateConnectionEffect();
		}
	}

	public void UpdateConnectionEffect() 
	{
		if(adjacentConnections.Count > 0)
		{
			spriteCard.scale = Vector3.one ;
		}
		else
		{
			spriteCard.scale = Vector3.one*GridManager.scaleInactiveConnection;
		}
	}

	public void SetActivationEffect(bool state)
	{

		if(state)
		{
			if(!isFramePoint)
			{
				spriteBackground.SetSprite("kachel-weiss");
			}
			
			// Indexed by cardType-1, so cardType must be 1-based; 0 would give index -1.
			spriteBackground.color = GridManager.Instance.activeConnectionColor[cardType-1];
		}
		else
		{
			// Restores the sprite stored in Awake; -1 means no sprite was stored.
			if(!isFramePoint && storedBackgoundSpriteId >= 0)
				spriteBackground.SetSprite(storedBackgoundSpriteId);

			spriteBackground.color = Color.white;
		}
		
		isActiveConnection = state;
	}


		
	//--
	public bool IsAbove(Card otherCard)
	{
		if(otherCard.connectedTile.gridPosition.x == connectedTile.gridPosition.x && otherCard.connectedTile.gridPosition.y == connectedTile.gridPosition.y + 1)
			return true;
		return false;
	}

	public bool IsBelow(Card otherCard)
	{
		if(otherCard.connectedTile.gridPosition.x == connectedTile.gridPosition.x && otherCard.connectedTile.gridPosition.y == connectedTile.gridPosition.y - 1)
			return true;
		return false;
	}

	public bool IsLeft(Card otherCard)
	{
		if(otherCard.connectedTile.gridPosition.x == connectedTile.gridPosition.x + 1 && otherCard.connectedTile.gridPosition.y == connectedTile.gridPosition.y)
			return true;
		return false;
	}

	public bool IsRight(Card otherCard)
	{
		if(otherCard.connectedTile.gridPosition.x == connectedTile.gridPosition.x - 1 && otherCard.connectedTile.gridPosition.y == connectedTile.gridPosition.y)
			return true;
		return false;
	}
	
	//-----
	
	private void SetBackToStartPosition()
	{		
		transform.position = startPosition;
        bool handCardsNeedRearrange = false;

        if(handNumber != CardsManager.Instance.currentHandNumber || startPosition.x == 666666f)
        {
            handCardsNeedRearrange = true;
        }
        else
        {
            Card[] cards = FindObjectsOfType<Card>();
            for(int i = 0;i < cards.Length;i++)
            {
                if(cards[i] != this && cards[i].transform.position == transform.position)
                {
                    handCardsNeedRearrange = true;
                    break;
                }
            }
        }

        if(handCardsNeedRearrange)
            CardsManager.Instance.ArrangeHand();
	}
	
	#region StoreNRestore
	/// <summary>
	/// Steps: tell CardsManager, move back, unlink from neighbours, recheck their lines, free the
	/// tile, then clear the links and re-enable the collider so the card can be dragged again.
	/// connectedTile must be set.
	/// </summary>
	public void OnUndo()
	{		
		CardsManager.Instance.OnUndo(this);
		
		SetBackToStartPosition();
		
		foreach(Card card in adjacentConnections)
		{
			if(card.adjacentConnections.Contains(this))
				card.adjacentConnections.Remove(this);
			
			card.UpdateConnectionEffect();
		}
		
		// Runs as a second loop so each line check sees neighbour lists with this card already
		// removed from all of them.
		foreach(Card card in adjacentConnections)
		{
			if(GridManager.Instance.isLineActivated(card.adjacentConnections,card,true) == false)
			{
				if(!card.isFramePoint)
					card.SetActivationEffect(false);
				
				GridManager.Instance.setLineActivated(card.adjacentConnections, false, card,true);
			}
		}
		
		connectedTile.Reset();
		adjacentConnections.Clear();
		colliderTile = null;
		connectedTile = null;
		
		SetActivationEffect(false);
		
		boxCollider.enabled = true;

		GridManager.Instance.SetUndoCard(null);
		
		UpdateConnectionEffect();

	}

	/// <summary>
	/// The tile position keys are present only while the card is placed.
	/// </summary>
	public Hashtable saveData
	{
		get
		{
			Hashtable data = new Hashtable();
			
			data.Add("isBomb",isBomb);
			data.Add("isFramePoint",isFramePoint);
			data.Add("linkTop",linkTop);
			data.Add("linkBottom",linkBottom);
			data.Add("linkLeft",linkLeft);
			data.Add("linkRight",linkRight);
			data.Add("cardType",cardType);
			data.Add("templateIndex",templateIndex);

			data.Add("handNumber",handNumber);
			
			if(connectedTile != null)
			{
				data.Add("connectedTilePositionX",connectedTile.gridPosition.x);
				data.Add("connectedTilePositionY",connectedTile.gridPosition.y);
			}
			
			data.Add("uniqueId",uniqueId);
			
			return data; 
		}
	}
	
	public string jsonData
	{
		get
		{
			return Json.Serialize(saveData);
		}
	}

	#endregion

	//-----

	public void SetDelayedShow(float time)
	{
		// Hides the background and shows it again after time seconds, with a sound.
		spriteBackground.gameObject.SetActive(false);
		StartCoroutine(startDelayedShow(time));
	}

	private IEnumerator startDelayedShow(float time)
	{
		yield return new WaitForSeconds(time);
		SoundManager.Instance.OnNewFrameConnectorAppears();
		spriteBackground.gameObject.SetActive(true);
	}

	public void SetSelfDestructTimer(float time)
	{
		// Set at once so Update's frame-point checks stop before the delayed Destroy.
		removedFromGame = true;

		StartCoroutine(startSelfDestruct(time));
	}

	private IEnumerator startSelfDestruct(float time)
	{
		yield return new WaitForSeconds(time);
		SoundManager.Instance.PlayRandomToneFromScale();
		Destroy(this.gameObject);

	}

	//----
	public bool removedFromGame = false;

	#region DestroyAnimation

	/// <summary>
	/// The same unlinking and line recheck as OnUndo, then the tile is freed and the object
	/// destroyed; connectedTile must be set.
	/// </summary>
	public void DestroySelf()
	{
		foreach(Card card in adjacentConnections)
		{
			
			if(card.adjacentConnections.Contains(this))
				card.adjacentConnections.Remove(this);
			
			card.UpdateConnectionEffect();
		}
		
		foreach(Card card in adjacentConnections)
		{
			if(GridManager.Instance.isLineActivated(card.adjacentConnections,card,true) == false)
			{
				if(!card.isFramePoint)
					card.SetActivationEffect(false);
				
				GridManager.Instance.setLineActivated(card.adjacentConnections, false, card,true);
			}
		}
		
		connectedTile.Reset();

		Destroy(gameObject);
	}
	#endregion

	/// <summary>
	/// Ends any running drag and sends that card back to its start.
	/// </summary>
	public static void OnDeviceOrientationChanged()
	{
		if(_currentDraggedCard != null)
			_currentDraggedCard.ForceOnDragEnd();
	}

}
