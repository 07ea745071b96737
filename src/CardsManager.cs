/*
 * Deals and tracks a hand of card instances: up to maxCards normal cards, plus one extra slot
 * while a bomb card is held. Populate instantiates random templates until the hand is full, then
 * ArrangeHand lays the cards out in a centered row. OnCardSet removes a played card, reports it to
 * IngameStats and deals a new hand once the current one is used up. A bomb can be drawn only after
 * cardCount reaches nextBombAtCardNumber. saveData and InitWithData carry the counters across
 * sessions.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CardsManager : MonoBehaviour
{
    public Card[] templatesCards;
    public int maxCards = 4;
 
    public int intervalNextBomb = 50;

	public int curCards;
	public ArrayList currentHand = new ArrayList();
    public Card currentBombCard;

	private int cardCount = 1;
    /// <summary>
    /// Holds the value intervalNextBomb had in Awake, so Reset can restore it after InitWithData
    /// has replaced it.
    /// </summary>
    private int storedIntervalBomb;
    private int nextBombAtCardNumber;
    public int currentHandNumber;

	private ArrayList allCardsResource = new ArrayList();
	private static CardsManager _instance = null;
	public static CardsManager Instance {
		get {
			if (_instance == null){
				_instance = FindObjectOfType<CardsManager>();
			}
			return _instance; 
		}
	}

	void Awake(){
        storedIntervalBomb = intervalNextBomb;
	}

	// Use this for initialization
	void Start () {
		nextBombAtCardNumber = intervalNextBomb;

        // GetRandomCard and GetCard index into this list, so its order fixes what each saved
        // templateIndex refers to.
        foreach (Card g in templatesCards)
        {
            allCardsResource.Add(g);
        }
	}

    public void Reset()
    {
        currentHand.Clear();
        currentBombCard = null;
        currentHandNumber = 0;
        cardCount = 1;
        intervalNextBomb = storedIntervalBomb;
        nextBombAtCardNumber = intervalNextBomb;

        curCards = 0;
    }

	// Update is called once per frame
	void Update () {
	}


	public void Populate(){
		int numCards = maxCards;
        currentHandNumber++;
        // A held bomb does not use up a normal slot. With maxCards 4 and a bomb still held, cards
        // are dealt until there are five.
        if (currentBombCard)
        {
            numCards++;
        }

		// Counts up from curCards, so only the missing cards are dealt and any card still in hand
		// stays.
		while (curCards < numCards) {
			Card templateCard = GetRandomCard();
			Card newCard = Instantiate(templateCard);
            if (newCard.isBomb)
            {
                currentBombCard = newCard;
                IngameStats.Instance.OnBombCardDealt();
            }
			newCard.name = "Card "+cardCount;
			newCard.uniqueId = cardCount;
            newCard.handNumber = currentHandNumber;
			cardCount++;
			newCard.transform.parent = transform;

			currentHand.Add(newCard);
			curCards++;
		}

		ArrangeHand();
	}

	public void ArrangeHand(){
		float spacingX = 2f;
		int numCards = currentHand.Count;
		if(numCards > maxCards){
			// Each card past maxCards makes the row tighter. Six cards with maxCards 4 give 2 - 2
			// * 0.3 = 1.4 units of spacing.
			spacingX -= (numCards - maxCards) * 0.3f;
		}
		int counter = 0;
		foreach(Card card in currentHand){
			// Centers the row on zero. Four cards at spacing 2 start at -3, giving -3, -1, 1 and
			// 3.
			float firstPosX = (numCards * -0.5f * spacingX) + (spacingX * 0.5f);
			float posX =  firstPosX + (counter * spacingX);
			float posY = 0f;
			card.transform.localPosition = new Vector3(posX,posY,0);
			card.startPosition = card.transform.localPosition;
			counter++;
		}
	}

    public void OnCardSet(Card card)
    {
        if (currentHand.Contains(card))
        {
            currentHand.Remove(card);
        }
        else if (card != null)
        {
            SWDebug.LogError("Card not in hand:" + card.name);
        }

        curCards -= 1;

        if (card.isBomb)
        {
            IngameStats.Instance.OnBombUsed(card);
        }
        else
        {
            IngameStats.Instance.OnCardPlaced(card);
        }

        // A new hand is dealt when no cards remain, or when the only card left is the held bomb.
        if (curCards <= 0 || (currentBombCard != null && curCards == 1))
        {
            IngameStats.Instance.OnLastCardInHandPlayed();
            Populate();
            AdsManager.OnNewHandDealt();
        }
    }

	public void OnUndo(Card card){
		curCards++;
		currentHand.Add(card);
	}

    public void OnBombCardUsed()
    {
        // The next bomb threshold is counted from the id the next dealt card will get.
        nextBombAtCardNumber = cardCount + intervalNextBomb;
        Card card = currentBombCard;
        currentBombCard = null;
        OnCardSet(card);
    }

	private Card GetRandomCard(){
		// Once the threshold is reached and no bomb is held, each draw has a 50 in 100 chance of
		// returning the bomb template. That template gets no templateIndex.
		if (currentBombCard == null && cardCount >= nextBombAtCardNumber)
		{
            int bombChance = UnityEngine.Random.Range(1, 101);
            if (bombChance <= 50)
            {
                return GridManager.Instance.templateBombCard;
            }
		}

        int cardIndex = UnityEngine.Random.Range(0, allCardsResource.Count);
        Card card = (Card)allCardsResource[cardIndex];
        card.templateIndex = cardIndex;
        return card;
	}

    public Card GetCard(int templateIndex)
    {
        if (templateIndex >= allCardsResource.Count)
        {
            Debug.LogError("index " + templateIndex + " >= " + allCardsResource.Count);
        }
        return (Card)allCardsResource[templateIndex];
    }

    public Hashtable saveData
    {
        get
        {
            Hashtable hash = new Hashtable();
            hash.Add("cardCount", cardCount);
            hash.Add("curCards", curCards);
            hash.Add("currentHandNumber", currentHandNumber);
            hash.Add("intervalNextBomb", intervalNextBomb);
            hash.Add("nextBombAtCardNumber", nextBombAtCardNumber);
            return hash;
        }
    }

    public void InitWithData(Dictionary<string, object> data)
    {
		
        // Values are unboxed as long first, because unboxing a boxed long straight to int throws.
        cardCount = (int)((long)data["cardCount"]);
        curCards = (int)((long)data["curCards"]);
        currentHandNumber = (int)((long)data["currentHandNumber"]);
        intervalNextBomb = (int)((long)data["intervalNextBomb"]);
        nextBombAtCardNumber = (int)((long)data["nextBombAtCardNumber"]);
    }
}
