/*
 * Tiles endless scrolling layers as the main camera moves right. Each direct child of "Layers"
 * starts its own list of tiles. Every physics step, a tile is cloned onto the end of a list when
 * none starts beyond the camera's x. Tiles that ended a full screen width behind the camera are
 * destroyed.
 */
using System.Collections.Generic;
using UnityEngine;


public class LevelGenerator : MonoBehaviour
{
    private float screenWidthInPoints;
    private ParallaxBackground parallaxBackground;

    private GameObject level;
    private List<List<GameObject>> layers = new List<List<GameObject>>();
    private List<List<float>> listofXstart = new List<List<float>>();
    void Start () 
    {
        float height = 2f * Camera.main.orthographicSize;
        // World-space screen width. For example, an orthographic size of 5 at 16:9 gives 10 × 1.78
        // ≈ 17.8.
        screenWidthInPoints = height * Camera.main.aspect;

        level = this.transform.FindChild("Layers").gameObject;
        parallaxBackground = level.GetComponent<ParallaxBackground>();

        for(int i = 0; i< level.transform.childCount;i++)
        {             
            
            layers.Add(new List<GameObject>());
            layers[i].Add(level.transform.GetChild(i).gameObject);
            listofXstart.Add(new List<float>());
            // The first tile's centre x is kept so ResetLevel can place a tile back at the start.
            listofXstart[i].Add(layers[i][layers[i].Count - 1].transform.position.x);
        }
    }
    void FixedUpdate () 
    {
        foreach (List<GameObject> currentLayers in layers)
        {
            GenerateLayersIfRequired(currentLayers);
        }
    }

    private void AddLayer(List<GameObject> currentLayers, float farthestLayerEndX)
    {
        GameObject layer = (GameObject)Instantiate(currentLayers[currentLayers.Count - 1]);

        float layerWidth = 0f;

        SpriteRenderer layerSpriteRenderer = layer.GetComponent<SpriteRenderer>();
        if (layerSpriteRenderer != null)
        {
            // A "Marker" child's x scale overrides the sprite width when present.
            layerWidth = layerSpriteRenderer.sprite.bounds.size.x;
        }

        var markerTransform = layer.transform.FindChild("Marker");
        if (markerTransform != null)
        {
            layerWidth = markerTransform.transform.localScale.x;
        }

        // Centres the new tile so its left edge meets the farthest end. For example, end 12 and
        // width 8 give centre 16.
        var layerX = farthestLayerEndX + layerWidth * 0.5f;

        layer.transform.position = new Vector2(layerX, layer.transform.position.y);

        layer.transform.SetParent(currentLayers[currentLayers.Count - 1].transform.parent);

        currentLayers.Add(layer);

        // Called after each added tile so the parallax component sees the new tile.
        parallaxBackground.SetLayers();
    }

    private void GenerateLayersIfRequired(List<GameObject> currentLayers)
    {
        // Starts at 0, so if every tile ends left of x = 0, the new tile is placed starting at x =
        // 0.
        var farthestLayerEndX = 0f;

        var layersToRemove = new List<GameObject> ();

        var addLayers = true;

        var cameraX = Camera.main.transform.position.x;

        var removeLayersX = cameraX - screenWidthInPoints;
        var addLayersX = cameraX;

        foreach (var layer in currentLayers) {
            var layerWidth = 0f;

            var layerRenderer = layer.GetComponent<SpriteRenderer> ();
            if (layerRenderer != null) {
                layerWidth = layerRenderer.sprite.bounds.size.x;
            }

            var markerTransform = layer.transform.FindChild ("Marker");
            if (markerTransform != null) {
                layerWidth = markerTransform.transform.localScale.x;
            }

            var layerStartX = layer.transform.position.x - layerWidth * 0.5f;
            var layerEndX = layerStartX + layerWidth;

            // Any tile starting beyond the camera's x means the layer already reaches ahead, so
            // nothing is added.
            if (layerStartX > addLayersX) {
                addLayers = false;
            }

            // A tile is removed once its right edge falls more than a screen width behind the
            // camera. For example, with the camera at 20 and a width of 17.8, edges left of 2.2
            // are removed.
            if (layerEndX < removeLayersX) {
                layersToRemove.Add (layer);
            }

            farthestLayerEndX = Mathf.Max(farthestLayerEndX, layerEndX);
        }

        // Removed after the loop, because the list cannot change while it is being enumerated.
        foreach (var layer in layersToRemove) {
            currentLayers.Remove (layer);
            Destroy (layer);
        }

        if (addLayers) {
            AddLayer (currentLayers, farthestLayerEndX);
        }
    }

    public void ResetLevel()
    {
        for(int i =0; i < layers.Count;i++)
        {
            AddLayer(layers[i], listofXstart[i][listofXstart[i].Count - 1]);
            // AddLayer takes an end x and the recorded x is a centre, so the new tile is set back on it.
            Transform tile = layers[i][layers[i].Count - 1].transform;
            tile.position = new Vector2(listofXstart[i][listofXstart[i].Count - 1], tile.position.y);
        }
    }
}
