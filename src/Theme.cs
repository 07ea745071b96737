using UnityEngine;

public class Theme : MonoBehaviour {
    public Color backgroundColor;
    public Color backgroundTileColor;

    void Start () {
        ApplyTheme();
    }
	
    /// <summary>
    /// Applies the theme colors to the camera background and all grid tiles.
    /// </summary>
    public void ApplyTheme() {
        // With several cameras, whichever is found first is coloured.
        Camera cam = FindObjectOfType<Camera>();
        cam.backgroundColor = backgroundColor;

        // GridManager must have its tiles by this Start.
        Tile[] tiles = GridManager.Instance.GetAllTiles();
        foreach(Tile tile in tiles) {
            tile.spriteBackground.color = backgroundTileColor;
        }
    }
}
