/*
 * Runs the game board. It builds a square grid of tiles, places typed connector cards on the edge
 * tiles, and after each card placement searches from each active edge connector through adjacent
 * cards for a path to another edge connector. A found line is scored, its cards get staggered
 * self-destruct times, one new edge connector is queued per AddRandomFramePair call, and input
 * stays locked until a timer in Update has covered all those delays. The score is kept twice: as
 * score, and as a salted counter that shrinks by the same points. The two are compared on load and
 * at game over. Game state is saved after each check, or deleted once every tile holds a card.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GridManager : MonoBehaviour 
{
	#region static variables

	public static float scaleInactiveConnection		= 0.95f;

	/// <summary>
	/// Salt for the second score counter. Reset sets that counter to this value and AddScore
	/// subtracts each award from it, so salt minus counter equals score.
	/// </summary>
	private const long 	obfuscationScoreSalt		= 9223372036854708690L;
	
	/// <summary>
	/// Seconds between successive scheduled removals; each removed card and each queued connector
	/// adds this to timeRemovingCards.
	/// </summary>
	public float 	dtCardDestroy 					= 1.2f;
	public float 	dtConnectorShow					= 0.2f;

	/// <summary>
	/// Side length of the square grid; tiles are stored row by row, so tile (x,y) sits at index
	/// y*gridSize+x.
	/// </summary>
	public int		gridSize 						= 5;
	/// <summary>
	/// Rounds used on a new game; each round places three pairs of edge connectors, one pair each
	/// of types 1, 2 and 3.
	/// </summary>
	public int 		multiConnectors					= 1;

	public Tile			templateTile				= null;
	public FloatingText templateFloatingText		= null;

	public Color[] 		activeConnectionColor		= null;

	public Card			templateBombCard			= null;

	// connectors in frame
	public Card[]		frameTopConnectors			= null;
	public Card[]		frameBottomConnectors		= null;
	public Card[]		frameLeftConnectors			= null;
	public Card[]		frameRightConnectors		= null;

	public ArrayList 	activeFrameConnectors 		= new ArrayList();

	public bool 		onlySameColor				= false;

	/// <summary>
	/// Stays null until CreateGrid runs, which is what gameIsActive reports.
	/// </summary>
	private Tile[] 		tileGrid					= null;

	public Text 		textScore					= null;

	public Card			currentUndoCard				= null;
	public Button 		buttonUndo					= null;

	public Button		buttonPause					= null;

	public GameObject 	goHUD						= null;

	public MessageController messageController		= null;

	// screen check
	public float		minWidth					= 9.0f;

	#endregion

	#region private & public variables

	public long score;
	/// <summary>
	/// Moves opposite to score from the salt; IsScoreValid and InitWithData check that salt minus
	/// this equals score.
	/// </summary>
	private long obfuscatedScore;

	private IngameStats ingameStats					= null;

	// recursion
	private ArrayList checkedCards					= new ArrayList();
	/// <summary>
	/// Cards visited from the current start connector. When a check completes, this is the list
	/// that gets scored and removed. It is shared with the recursion and with
	/// RemoveCardsAndResetTiles.
	/// </summary>
	private ArrayList currentLine					= new ArrayList();

	private static GridManager _instance 			= null; 	// singleton

	// out of recursion
	private float 	timeRemovingCards				= 0;		// time used to remove cards one by one
	/// <summary>
	/// -1 while idle; otherwise the seconds elapsed since the finish-line sequence began, compared
	/// each frame against timeFinishedLineSequence.
	/// </summary>
	private float	timeCurrentFinishedLineSequence	= -1;
	private float	timeFinishedLineSequence		= 0;

	private Card 	startCard						= null;
	private Card 	endCard							= null;

	/// <summary>
	/// Set back to 1 on each card placement and raised once per removed line, so a second line in
	/// the same chain carries 2 and counts as a chain reaction.
	/// </summary>
	private int		lineNumber						= 1; //count lines completed in a given time

	public static GridManager Instance
	{
		get
		{
			if(_instance == null)
			{
				// Found lazily on first access and cached for later calls.
				_instance = (GridManager)FindObjectOfType(typeof(GridManager));
			}
			return _instance;
		}
	}

	public bool gameIsActive
	{
		get
		{
			return tileGrid != null;
		}
	}

	// locking mechanism: 2 scenarios
	// 1. the line did complete, the user needs time to click Pause
	// 2. the user clicks forward once before new tiles have spawned
	// what do we do? lock the interface (undo button etc...), unlock it after the new tiles are there

	private bool connectionCompleted;

	/// <summary>
	/// Visited set for the isLineActivated walk; it is cleared only when a call passes isInit, so
	/// the top-level call must pass true.
	/// </summary>
	private ArrayList checkedListLineActivated		= new ArrayList();
	private ArrayList checkedListLineSetActivated	= new ArrayList();

	private bool _interfaceIsLocked                 = false;
	public bool isInputLocked
	{
		get
		{
			return _interfaceIsLocked;
		}
	}

	// changed by gamestate only
	public void SetInterfaceLock(bool locked)
	{
		// Locking disables the undo button component; its interactable flag is handled separately
		// by SetUndoCard.
		_interfaceIsLocked = locked;
		EnableUndoButton(!locked);
		SWDebug.Log("Interface locked:" + locked);
	}
	
	#endregion

	#region score calculation

	private long preScore;

	private long currentBonus;

	#endregion

	private void Awake ()
	{
		// Top-right screen corner in world units. If its x is below minWidth, the orthographic
		// size grows by the ratio; for example, x of 6 with minWidth 9 multiplies the size by 1.5.
		Vector3 scaleScreenSize = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height,0.0f));

		SWDebug.Log("ScreenToWorld:" + scaleScreenSize);
		if(scaleScreenSize.x < minWidth)
		{
			Camera.main.orthographicSize *= (minWidth/scaleScreenSize.x);
		}

		// we start with an active stats, if we restore a save game state, its started again in its method
		this.ingameStats = IngameStats.Instance;
		// ingameStats must be assigned before Reset, because Reset calls SetUndoCard, which
		// reports to ingameStats.
		this.ingameStats.Reset();

		Reset ();
	}

	private void Start ()
	{
		SWDebug.Log ("Obfus: " + obfuscationScoreSalt);

		// deactivate all panels
		Panel[] allPanels = FindObjectsOfType<Panel>();
		// Hides every panel except callback handlers, which must stay active to receive button
		// callbacks.
		foreach (Panel p in allPanels)
		{
			if (p.panelType != PanelType.CallbackHandler)
			{
				p.gameObject.SetActive(false);
			}
		}
		
		this.messageController.gameObject.SetActive(true);
		this.goHUD.SetActive (false);

		// The grid is built in both branches before any cards exist. The save branch restores
		// cards from the snapshot; otherwise cards and connector pairs are created fresh.
		if (ProfileManager.isCurrentSavegameAvailable)
		{
			this.CreateGrid();
			ProfileManager.LoadGameFromSnapshot();
		}
		else
		{
			this.CreateGrid ();
			CardsManager.Instance.Populate();
			AddFrameConnectorPairs(multiConnectors);
		}

		Panel.OpenPanel(PanelType.StartPanel);
	}

	private void Update ()
	{
		//
		// finish line animation loop, if active
		//

		UpdateLineFinishedAnimation ();

		//
		// user input
		//

		if (Input.GetKeyUp (KeyCode.Escape)) 
		{
			// Escape reopens the start panel only when no panel or confirmation is open and no
			// line sequence holds the lock.
			if (Panel.currentPanel == null && ConfirmationPanel.isPresent == false &&
			    this._interfaceIsLocked == false) 
			{
				Panel.OpenPanel (PanelType.StartPanel);
			}
		}
	}

	//
	//
	// PanelType.CallbackHandler
	//
	//

	public void CallbackButtonStart()
	{
		Panel.CloseCurrentPanel();

		this.goHUD.SetActive(true);
	}

	public void CallbackReset()
	{
		// Score and undo state are cleared and the stored snapshot is deleted before the scene
		// objects are destroyed and rebuilt.
		this.Reset();

		// pre-destroy cards manually
		CardsManager.Instance.Reset();

		// new stats profile
		this.ingameStats.Reset();
		Tile.indexFrameConnector = 1;

		// deletes ongoing games
		ProfileManager.DeleteCurrentGameSnapshot();

		// destroy old remains
		Tile[] allTiles = FindObjectsOfType<Tile>();
		// This scan runs before CreateGrid, so it only finds the old objects. Unity's Destroy
		// takes effect at the end of the frame, so old and new objects coexist until then.
		foreach(Tile tile in allTiles)
		{
			Destroy(tile.gameObject);
		}
		Card[] allCards = FindObjectsOfType<Card>();
		foreach (Card card in allCards) 
		{
			Destroy(card.gameObject);
		}

		this.CreateGrid ();
		CardsManager.Instance.Populate();
		this.AddFrameConnectorPairs(multiConnectors);

		this.goHUD.SetActive(true);
	}

	/// <summary>
	/// Example: with score 0, adding 50 gives score 50 and the counter becomes salt-50, so salt
	/// minus counter is still 50. When hidden is true, the text is refreshed later by the
	/// floating-text callback.
	/// </summary>
	public void AddScore(int points, bool hidden = false)
	{
		preScore = score;
		score	+= points;

		this.obfuscatedScore -= points;

		if(!hidden)
			textScore.text = SWHelper.GetScoreFormat(score);
	}

	private void CreateGrid()
	{
		float tileScale = this.templateTile.transform.localScale.x;

		this.tileGrid = new Tile[gridSize*gridSize];

		// Centres columns around zero. With gridSize 5 and tile scale 1, x runs from -2 to 2, and
		// y starts at 2.5 and drops by 1 per row down to -1.5.
		float initialScreenPosX = -0.5f*tileScale*gridSize + (tileScale*0.5f);
		float borderOffset = 0.5f*tileScale*gridSize;
		float currentScreenPosY = borderOffset;
		float currentScreenPosX = initialScreenPosX;

		for(int y=0 ; y<gridSize ; ++y)
		{
			currentScreenPosX = initialScreenPosX;

			for(int x=0 ; x<gridSize ; ++x)
			{
				Tile t = Instantiate(this.templateTile);

				this.tileGrid[y*gridSize + x] = t;
				
				t.gridPosition 	= new Vector2(x,y);

				t.gridManager = this;
				t.transform.parent = this.transform;
				t.transform.localPosition = new Vector3(currentScreenPosX, currentScreenPosY, 0.0f);

				currentScreenPosX += tileScale;
			}

			currentScreenPosY -= tileScale;
		}
	}

	private void AddFrameConnectorPairs(int count)
	{
		// Each pair takes two distinct tiles out of the free list, so one round uses six of the
		// twelve free edge tiles on a 5x5 grid.
		ArrayList free = GetFrameTiles();
		this.activeFrameConnectors.Clear();

		for(int i=0 ; i<count ; ++i)
		{
			for(int j=1 ; j<=3 ; ++j)
			{
				int randomIndex = Random.Range(0, free.Count);
				Tile t = (Tile)free[randomIndex];
				free.Remove(t);
					
				int randomIndex2 = Random.Range(0, free.Count);
				Tile t2 = (Tile)free[randomIndex2];
				free.Remove(t2);

				t.SetFrameCard(j);
				t2.SetFrameCard(j);
			}
		}
	}

	public void AddRandomFramePair()
	{
		ArrayList free = GetFrameTiles();

		// The integer overload excludes the maximum, so the type is 1, 2 or 3. A single tile gets
		// a connector here, not two.
		int type = Random.Range(1,4);
		int randomIndex = Random.Range(0, free.Count);

		Tile t = (Tile)free[randomIndex];
		
		// Example right after a four-card line: timeRemovingCards is 4.8, so the connector shows
		// at 5.0 and the next scheduled item starts at 6.2.
		timeRemovingCards += dtConnectorShow;
		
		float time = timeRemovingCards;
		timeRemovingCards += dtCardDestroy;
		
		Card card = t.SetFrameCard(type);
		if (card != null)
		{
			card.SetDelayedShow(time);
		}
		else
		{
			Debug.LogError("frame conn is null!");
		}
	}

	private ArrayList GetFrameTiles()
	{
		ArrayList ret = new ArrayList();
		for(int y=0 ; y<gridSize ; ++y)
		{
			for(int x=0 ; x<gridSize  ; ++x)
			{
				// Edge tiles without corners: on a 5x5 grid, three per side, twelve in all. Tiles
				// that already hold a frame connector are left out.
				if( 	(x==0					&& y!=0		&& y!=(gridSize-1))	||
				   		(x==(gridSize-1) 		&& y!=0 	&& y!=(gridSize-1))	||
				   		(y==0					&& x!=0 	&& x!=(gridSize-1))	||
				   		(y==(gridSize-1) 		&& x!=0 	&& x!=(gridSize-1))	)
				{
					Tile t = tileGrid[(y*gridSize)+x];
					if(t.frameConnector == null)
					{
						ret.Add (t);
					}
				}
			}
		}
		
		return ret;
	}

	public Card InstantiateFrameCardTop(int type)
	{
		// Clones the first template whose cardType matches, or returns null; the other three sides
		// follow the same rule.
		foreach(Card frameCardEntry in this.frameTopConnectors)
		{
			if(frameCardEntry.cardType == type)
				return Instantiate(frameCardEntry);
		}
		
		return null;
	}

	public Card InstantiateFrameCardBottom(int type)
	{
		foreach(Card frameCardEntry in this.frameBottomConnectors)
		{
			if(frameCardEntry.cardType == type)
				return Instantiate(frameCardEntry);
		}
		
		return null;
	}

	public Card InstantiateFrameCardLeft(int type)
	{
		foreach(Card frameCardEntry in frameLeftConnectors)
		{
			if(frameCardEntry.cardType == type)
				return Instantiate(frameCardEntry);
		}
		
		return null;
	}

	public Card InstantiateFrameCardRight(int type)
	{
		foreach(Card frameCardEntry in frameRightConnectors)
		{
			if(frameCardEntry.cardType == type)
				return Instantiate(frameCardEntry);
		}
		
		return null;
	}

	public Tile GetTileAtPosition(float x, float y)
	{
		// Coordinates are truncated, so (2.7, 1.2) reads index 1*5+2 = 7 on a 5x5 grid.
		return tileGrid[(int)y*gridSize + (int)x];
	}

	public Tile GetTileAtPosition(int x, int y)
	{
		return tileGrid[y*gridSize + x];
	}

	public static Card GetCardById(int id, bool isFramePoint = false)
	{
		// Scans every Card in the scene on each call and returns null when none matches both
		// fields.
		Card[] cards = FindObjectsOfType<Card>();
		foreach (Card card in cards) 
		{
			// framepoint == false and type 0 might exist both
			if(card.uniqueId == id && card.isFramePoint == isFramePoint)
				return card;
		}
		return null;
	}

	public Tile[] GetAllTiles()
	{
		return this.tileGrid;
	}
	
	#region line check mechanism

	public void OnUpdateConnectionsOnCardSet()
	{
		// A fresh placement restarts the chain count and the removal schedule at zero; calling
		// UpdateConnections alone keeps adding to the existing schedule.
		this.lineNumber = 1;
		this.timeRemovingCards = 0.0f;
		this.UpdateConnections();
	}

	public void UpdateConnections()
	{
		this.checkedCards.Clear();
		this.connectionCompleted = false;

		// checkedCards is shared across start connectors, so cards reached from one connector are
		// not searched again from another. After one line completes, the remaining connectors are
		// skipped, so at most one line is handled per call.
		foreach(Card frameCard in this.activeFrameConnectors)
		{
			if(frameCard.isActiveConnection && !connectionCompleted)
			{
				this.startCard = frameCard;
				currentLine.Clear();
				
				RunConnectionCheck(frameCard);
			}
		}

		if(connectionCompleted)
		{
			// Locks input before scoring and removal; the lock is lifted only when the sequence
			// timer set below runs out.
			SetInterfaceLock(true);

			this.GivePointsOnFinishedLine(this.currentLine);
			ingameStats.OnFinishedConnection(this.currentLine, this.currentBonus);

			this.RemoveCardsAndResetTiles(currentLine);
			
			AddRandomFramePair();

			AddRandomFramePair();

			SetFinishedLineSequenceTimer(this.timeRemovingCards);
		}

		// The game-over check runs even right after a line is removed, since removal resets the
		// tiles at once.
		if (this.IsGameOver ())
		{
			Panel.OpenPanel(PanelType.GameOverPanel);

			// On a mismatch between score and the salted counter, zero is reported to the stats
			// and an analytics event records both values.
			if (IsScoreValid())
			{
				ingameStats.OnGameOver(this.score);
			}
			else
			{
				ingameStats.OnGameOver(0);
				Dictionary<string, string> logData = new Dictionary<string, string>();
				logData.Add("equation", this.score + " != " + (obfuscationScoreSalt - this.obfuscatedScore));
				SWFlurryHelper.LogEvent("cheating.score", logData);
				SWDebug.Log("Cheated!");
			}

			ProfileManager.DeleteCurrentGameSnapshot();
		}
		else
		{
			ProfileManager.SaveGameSnapshot();
		}
	}

	/// <summary>
	/// Depth-first walk from a card through adjacentConnections. Each non-frame card reached is
	/// marked active toward the card it came from. The walk stops at the first unvisited frame
	/// point, which becomes endCard. The start connector is already in checkedCards, so a line can
	/// never end where it began.
	/// </summary>
	private void RunConnectionCheck(Card sourceCard) // recursion
	{
		if(!this.checkedCards.Contains(sourceCard))
		{
			this.checkedCards.Add(sourceCard);
			this.currentLine.Add(sourceCard);
		}
		
		// END OF RECURSION! if a connection has been found
		foreach(Card nextConnection in sourceCard.adjacentConnections)
		{
			if(this.checkedCards.Contains(nextConnection) || connectionCompleted)
			{
				// no loops allowed and skip other checks
			}
			else if(nextConnection.isFramePoint)
			{
				this.currentLine.Add(nextConnection);
				this.connectionCompleted = true;
				this.endCard = nextConnection;
				break;
			}
			else
			{
				// RECURSION loop continues
				nextConnection.SetActiveConnection(sourceCard);
				// Recurses only into cards that have neighbours; a card without neighbours is a
				// dead end but stays in currentLine.
				if(nextConnection.adjacentConnections != null && nextConnection.adjacentConnections.Count > 0)
				{
					RunConnectionCheck (nextConnection);
				}
			}
		}
	}

	/// <summary>
	/// Returns true as soon as any frame point appears in a neighbour list reachable from
	/// sourceCard, and false when the walk runs out of unvisited cards.
	/// </summary>
	public bool isLineActivated(ArrayList connections, Card sourceCard, bool isInit = false)
	{
		if(isInit)
			this.checkedListLineActivated.Clear();

		if(!this.checkedListLineActivated.Contains(sourceCard))
			this.checkedListLineActivated.Add(sourceCard);

		bool retVal = false;
		
		foreach(Card nextConnection in connections)
		{
			if(nextConnection.isFramePoint)
			{
				return true;
			}
			
			if(!this.checkedListLineActivated.Contains(nextConnection) &&
			   nextConnection.adjacentConnections != null &&
			   nextConnection.adjacentConnections.Count > 0)
			{
				// RECURSION loop continues
				retVal = isLineActivated (nextConnection.adjacentConnections, nextConnection) || retVal;
			}
		}

		return retVal;
	}

	/// <summary>
	/// Applies the activation effect to every non-frame card reachable from sourceCard; frame
	/// points are walked through but not changed.
	/// </summary>
	public void setLineActivated(ArrayList connections, bool state, Card sourceCard, bool isInit = false)
	{
		if(isInit)
			this.checkedListLineSetActivated.Clear ();

		if(!this.checkedListLineSetActivated.Contains(sourceCard))
			this.checkedListLineSetActivated.Add(sourceCard);
		
		foreach(Card nextConnection in connections)
		{
			if(!nextConnection.isFramePoint)
			{
				nextConnection.SetActivationEffect(state);
			}

			if(!this.checkedListLineSetActivated.Contains(nextConnection) &&
			   nextConnection.adjacentConnections != null &&
			   nextConnection.adjacentConnections.Count > 0)
			{
				// RECURSION loop continues
				setLineActivated (nextConnection.adjacentConnections, state, nextConnection);
			}
		}
	}
	
	/// <summary>
	/// The game ends only when every tile holds a placed card; a single empty tile keeps it
	/// running.
	/// </summary>
	private bool IsGameOver()
	{
		for(int y=0 ; y<gridSize ; ++y)
		{
			for(int x=0 ; x<gridSize ; ++x)
			{
				Tile t = tileGrid[(y*gridSize)+x];
				if(t.placedCard == null)
				{
					return false;
				}
			}
		}
		
		return true;
	}

	#endregion

	#region finish line animation

	public bool IsLineAnimationRunning()
	{
		// if = -1 : no animation, else: animation in progress
		return timeCurrentFinishedLineSequence >= 0 ? true : false;
	}

	/// <summary>
	/// Ticks the sequence timer with frame time and unlocks input once elapsed time reaches the
	/// target.
	/// </summary>
	private void UpdateLineFinishedAnimation()
	{
		if(timeCurrentFinishedLineSequence >= 0)
		{
			timeCurrentFinishedLineSequence += Time.deltaTime;
			if(timeCurrentFinishedLineSequence >= timeFinishedLineSequence)
			{
				// terminate finish line animation
				// unlock grid & inputs
				OnLineFinishedAnimationCompleted();
				
				// a value = -1 means no animation is running
				timeCurrentFinishedLineSequence = -1; // -1 means the timer is not ticking
			}
		}
	}

	private void OnLineFinishedAnimationCompleted()
	{
		this.SetInterfaceLock(false);

		// reset buttonPause
		buttonPause.interactable = true;

		#region ads management
		
		AdsManager.OnLinesCompleted();
		
		#endregion
	}

	#endregion

	/// <summary>
	/// If a sequence is already ticking, only the target is moved, so an ongoing chain extends its
	/// lock instead of restarting it.
	/// </summary>
	private void SetFinishedLineSequenceTimer(float time)
	{
		this.timeFinishedLineSequence = time;
		if(this.timeCurrentFinishedLineSequence < 0)
		{
			this.timeCurrentFinishedLineSequence = 0; // 0 means the timer is ticking now
			this.buttonPause.interactable = false;
		}
	}
	
	/// <summary>
	/// Each card's destroy time is the current schedule value, and the schedule then grows by
	/// dtCardDestroy. Four cards from zero are removed at 0, 1.2, 2.4 and 3.6 seconds, leaving the
	/// schedule at 4.8.
	/// </summary>
	private void RemoveCardsAndResetTiles(ArrayList cards)
	{
		SoundManager.Instance.InitScore();	// line complete ->  reset pitch variation

		foreach(Card card in cards)
		{
			if(this.checkedCards.Contains(card))
				this.checkedCards.Remove(card);
			
			// remove frame connectors from activeConnections
			// even if Reset to tile happens, frame connector is simply removed from the list
			// it is not to be interacted with anymore
			if(card.isFramePoint)
			{
				// The connector is detached only if its tile still points to this card.
				if (card.connectedTile.frameConnector == card)
				{
					// the activeFrameConnectors list must be always equal to the tiles with framepoints
					this.activeFrameConnectors.Remove(card);
					card.connectedTile.frameConnector = null;
				}
			}

			// inbound checks need that connectedTiles are still set, must be set always before 
			card.connectedTile.Reset();
			

			// reset undo if that card is affected
			if (this.currentUndoCard == card)
			{
				this.SetUndoCard(null);
			}
			
			// lets timer remove it
			card.SetSelfDestructTimer(this.timeRemovingCards);

			// last card in the column get bonus & lines completed display
			if(card == this.endCard)
			{
				// The floating text appears with the last card's removal and then refreshes the
				// score text that AddScore left hidden.
				this.ShowFloatingText("+ " + currentBonus, this.transform.position + Vector3.forward*-5.0f, this.timeRemovingCards, () => 
				{
					textScore.text = SWHelper.GetScoreFormat(score);
				},lineNumber);   // after floating text is completed, update scores

				this.lineNumber++;
			}
			
			// increase timer with connector + card
			this.timeRemovingCards += dtCardDestroy;
		}
	}

	private void GivePointsOnFinishedLine(ArrayList finishedCards)
	{
		// Example: a five-card line with types 1, 1, 2, 1, 1 has two distinct types, so the points
		// for five cards are multiplied by multiplierTwoColors. Three or more types keep the
		// multiplier at 1. Frame connectors count toward the types too.
		float points = ResourceManager.GetPoints(finishedCards.Count);
		float multi	= 1.0f;

		ArrayList colorsUsedList = new ArrayList();
		
		foreach(Card card in finishedCards)
		{
			bool equalsCardInList = false;
			foreach(Card cardInList in colorsUsedList)
			{
				if(cardInList.cardType == card.cardType)
				{
					equalsCardInList = true;
					break;
				}
			}
			if(!equalsCardInList)
			{
				colorsUsedList.Add(card);
			}
		}

		if (colorsUsedList.Count == 1)
			multi = ResourceManager.Instance.multiplierOneColor;
		else if (colorsUsedList.Count == 2)
			multi = ResourceManager.Instance.multiplierTwoColors;

		points *= multi;

		// The fraction is truncated, to long for the bonus text and to int for the score.
		this.currentBonus = (long)points; // store bonus points for floating text
		AddScore((int)points, true); // hidden, score update after floating text animation
	}

	/// <summary>
	/// With no delay, the text shows and the callback runs at once. Otherwise the text is created
	/// inactive and revealed by the coroutine after the delay.
	/// </summary>
	private void ShowFloatingText(string text, Vector3 pos, float delay=0.0f, System.Action onComplete = null, int lineNumber = 0)
	{
		FloatingText ft = Instantiate(this.templateFloatingText);
		ft.transform.parent = this.transform;
		if(delay == 0.0f)
		{
			ft.Init(text, pos, true);
			if(onComplete != null)
				onComplete();
		}
		else
		{
			ft.gameObject.SetActive(false);
			ft.Init(text, pos, false);
			StartCoroutine(this.delayedShowFloatingText(ft, delay, onComplete, lineNumber));
		}
	}

	private IEnumerator delayedShowFloatingText(FloatingText ft, float delay, System.Action onComplete = null, int lineNumber = 0)
	{
		yield return new WaitForSeconds(delay);
		ft.gameObject.SetActive(true);
		ft.StartEffect();

		if(onComplete != null)
			onComplete();
		
		// line finish jingle, lastly
		if (lineNumber > 0)
		{
			SoundManager.Instance.OnPlayLineFinishedJingle(lineNumber);
			
			if (lineNumber > 1)
			{
				IngameStats.Instance.OnChainReaction(lineNumber - 1);
			}
		}
	}

	public void SetUndoCard(Card card)
	{
		// Stats receive the old and the new undo card before the field is overwritten.
		ingameStats.OnUndoCardSet(currentUndoCard, card);

		this.currentUndoCard = card;

		if(this.currentUndoCard != null)
		{
			this.buttonUndo.interactable = true;
		}
		else
		{
			this.buttonUndo.interactable = false;
		}
	}

	public void EnableUndoButton(bool enable)
	{
		this.buttonUndo.enabled = enable;
	}

	public void CallbackUndo()
	{	
		// Does nothing when no undo card is set.
		if(this.currentUndoCard != null)
		{
			ingameStats.OnUndoCardUsed(this.currentUndoCard);

			// jingle
			SoundManager.Instance.OnUndo();
			
			this.currentUndoCard.OnUndo();
		}
	}

	/// <summary>
	/// Builds a fresh table on each read; InitWithData reads back the same keys, and the undo id is
	/// present only when an undo card is set.
	/// </summary>
	public Hashtable saveData
	{
		get
		{
			 Hashtable stats = new Hashtable();
			stats.Add ("score", this.score);
			stats.Add ("obfuscatedScore", this.obfuscatedScore);

			if (this.currentUndoCard != null)
			{
				stats.Add("currentUndoCardId", this.currentUndoCard.uniqueId);
			}

			return stats;
		}
	}

	public void InitWithData(Dictionary<string, object> data)
	{
		this.score 				= SWHelper.SafeLongCast(data["score"]);
		this.obfuscatedScore 	= SWHelper.SafeLongCast(data["obfuscatedScore"]);

		if (data.ContainsKey("currentUndoCardId"))
		{
			// The stored id must be a boxed long; a boxed int would fail this unboxing cast.
			int currentUndoCardId = (int)(long)data["currentUndoCardId"];
			Card currentUndoCard = GetCardById(currentUndoCardId);
			this.SetUndoCard(currentUndoCard);
		}
		else
		{
			this.SetUndoCard(null);
		}

		// The score text is only set when the restored score and counter agree; otherwise an error
		// is logged and the text is left as it was.
		if (GridManager.obfuscationScoreSalt - this.obfuscatedScore == this.score)
		{
			textScore.text = string.Empty + this.score; 
		}
		else
		{
			Debug.LogError("Score is wrong!");
		}
	}

	private bool IsScoreValid()
	{
		return (GridManager.obfuscationScoreSalt - this.obfuscatedScore == this.score);
	}

	/// <summary>
	/// The counter starts at the salt, so salt minus counter equals the zero score.
	/// </summary>
	private void Reset()
	{
		// call when game is reset to zero
		this.score 				= 0;
		this.obfuscatedScore 	= GridManager.obfuscationScoreSalt;

		textScore.text = "0";
		this.SetUndoCard(null);
	}
}
