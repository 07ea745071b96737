using UnityEngine;

public class Tile : MonoBehaviour 
{
	public Vector2 gridPosition;
	public GridManager gridManager;
	public tk2dSprite spriteBackground;

	// the card lying on this tile
	public Card placedCard;
	// the frame point on the tile's outer edge (edge tiles only)
	public Card frameConnector;

	// next id of a frame point; reset by GridManager.CallbackReset, saved in the snapshot as "tIFC"
	public static int indexFrameConnector = 1;

	// cards and frame points lie in front of the tile
	private const float zOffsetCard = -1.0f;

	public bool SetCard(Card card)
	{
		if(placedCard != null)
			return false;

		card.connectedTile = this;
		placedCard = card;
		card.transform.position = transform.position + Vector3.forward * zOffsetCard;

		// a normal card ignores occupied tiles, a bomb aims at them
		gameObject.tag = "Occupied";

		// the frame point first, so that the card is lit before its neighbours link to it
		if(frameConnector != null && IsLinkedToFrame(card, frameConnector))
		{
			Link(card, frameConnector);
		}

		// row 0 is the top row
		int x = (int)gridPosition.x;
		int y = (int)gridPosition.y;
		int last = gridManager.gridSize - 1;

		if(y > 0)
			LinkNeighbour(card, gridManager.GetTileAtPosition(x, y - 1));
		if(y < last)
			LinkNeighbour(card, gridManager.GetTileAtPosition(x, y + 1));
		if(x > 0)
			LinkNeighbour(card, gridManager.GetTileAtPosition(x - 1, y));
		if(x < last)
			LinkNeighbour(card, gridManager.GetTileAtPosition(x + 1, y));

		return true;
	}

	public Card SetFrameCard(int type)
	{
		int x = (int)gridPosition.x;
		int y = (int)gridPosition.y;
		int last = gridManager.gridSize - 1;
		float tileScale = transform.localScale.x;

		Card card = null;
		Vector3 offset = Vector3.zero;

		// corners are never frame tiles
		if(y == 0)
		{
			card = gridManager.InstantiateFrameCardTop(type);
			offset = new Vector3(0.0f, 0.5f*tileScale, 0.0f);
		}
		else if(y == last)
		{
			card = gridManager.InstantiateFrameCardBottom(type);
			offset = new Vector3(0.0f, -0.5f*tileScale, 0.0f);
		}
		else if(x == 0)
		{
			card = gridManager.InstantiateFrameCardLeft(type);
			offset = new Vector3(-0.5f*tileScale, 0.0f, 0.0f);
		}
		else if(x == last)
		{
			card = gridManager.InstantiateFrameCardRight(type);
			offset = new Vector3(0.5f*tileScale, 0.0f, 0.0f);
		}

		if(card == null)
		{
			SWDebug.LogError("No frame card of type " + type + " for " + name);
			return null;
		}

		card.connectedTile = this;
		card.uniqueId = indexFrameConnector++;
		card.name = "FramePoint " + card.uniqueId;

		card.transform.parent = gridManager.transform;
		card.transform.localPosition = transform.localPosition + offset + Vector3.forward * zOffsetCard;

		// frame points start lines
		card.SetActiveConnection();

		gridManager.activeFrameConnectors.Add(card);
		frameConnector = card;

		// a new frame point can close a waiting line: a chain reaction
		if(placedCard != null && IsLinkedToFrame(placedCard, card))
		{
			Link(placedCard, card);
			gridManager.UpdateConnections();
		}

		return card;
	}

	public void Reset()
	{
		// frameConnector stays: GridManager clears it when a line takes the frame point
		placedCard = null;
		gameObject.tag = "Untagged";
	}

	private void LinkNeighbour(Card card, Tile tile)
	{
		Card other = tile.placedCard;
		if(other == null)
			return;

		// IsAbove: the other card lies one row lower, IsLeft: one column to the right
		if(	(card.IsAbove(other) && card.linkBottom && other.linkTop) ||
			(card.IsBelow(other) && card.linkTop && other.linkBottom) ||
			(card.IsLeft(other) && card.linkRight && other.linkLeft) ||
			(card.IsRight(other) && card.linkLeft && other.linkRight) )
		{
			Link(card, other);
		}
	}

	private bool IsLinkedToFrame(Card card, Card frame)
	{
		int x = (int)gridPosition.x;
		int y = (int)gridPosition.y;
		int last = gridManager.gridSize - 1;

		if(y == 0)
			return card.linkTop && frame.linkBottom;
		if(y == last)
			return card.linkBottom && frame.linkTop;
		if(x == 0)
			return card.linkLeft && frame.linkRight;
		if(x == last)
			return card.linkRight && frame.linkLeft;

		return false;
	}

	private void Link(Card card, Card other)
	{
		if(gridManager.onlySameColor && card.cardType != other.cardType)
			return;

		// both sides; lights a card that links to a lit one
		card.SetActiveConnection(other);
		other.SetActiveConnection(card);
	}
}
