// The island level's map, added to Island and ChristmasIslandScene through the AddMap hook: CMapDrawer with the
// map panel (a scroll view holding the map image, one pixel a cell), its cell colours and marker types, the waypoint
// arrow on the HUD and the map button with its unseen-updates badge; the player's marker (CSimpleMarkerPlacer, reveal
// id 666, which the inventory focuses the map on) and a ruin monument whose marker shows once the player has come near
// (CPersistentMarkerPlacer).
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host.Scenes
{
    public partial class Island
    {
        static partial void AddMap(Parts p)
        {
            var gm = p.manager;
            // The cells around the player that opening the map discovers.
            p.world.playerViewDistance = 10;

            // The map panel, shut until the map button opens it.
            var map = gm.uiMap = Panel(p.canvas, "Map");
            map.AddComponent<RectTransform>();
            var view = Child(map, "View");
            view.AddComponent<RectTransform>();
            var scroll = view.AddComponent<ScrollRect>();
            var content = Child(view, "Content");
            content.AddComponent<RectTransform>();
            var mapImage = Child(content, "Image");
            mapImage.AddComponent<RectTransform>();
            mapImage.AddComponent<Image>().material = new Material((Shader)null) { name = "Map" };
            if (gm.playerInventory)
            {
                gm.playerInventory.uiMap = map;
            }

            // The drawer stays awake with the scene, so markers are added before the map first opens.
            var drawerObject = Child(p.canvas, "MapDrawer");
            var drawer = gm.mapDrawer = drawerObject.AddComponent<CMapDrawer>();
            drawer.mapGraphicObject = mapImage;
            drawer.scrollRect = scroll;
            drawer.contentRect = content.GetComponent<RectTransform>();
            drawer.scrollViewSize = new Vector2(640, 360);
            drawer.fowColor = new Color(0.15f, 0.15f, 0.15f);
            drawer.colors = new[]
            {
                new CmapDrawerColor { cellType = 0f, color = new Color(0.1f, 0.3f, 0.6f) },
                new CmapDrawerColor { cellType = 0.25f, color = new Color(0.9f, 0.85f, 0.6f) },
                new CmapDrawerColor { cellType = 0.5f, color = new Color(0.3f, 0.7f, 0.3f) },
                new CmapDrawerColor { cellType = 0.75f, color = new Color(0.5f, 0.3f, 0.6f) },
                new CmapDrawerColor { cellType = 1f, color = new Color(0.5f, 0.5f, 0.5f) },
            };
            // Marker types: 0 the waypoint (always the first marker), 1 the player, 2 a ruin.
            drawer.markerTypes = new[]
            {
                new CmapMarker { id = 0, name = "Waypoint", prefab = MarkerPrefab("WaypointMarker") },
                new CmapMarker { id = 1, name = "Player", prefab = MarkerPrefab("PlayerMarker") },
                new CmapMarker { id = 2, name = "Ruin", prefab = MarkerPrefab("RuinMarker") },
            };
            // The waypoint in the world, and its arrow on the HUD once it is set.
            drawer.mapCustomMarkerObject = new GameObject("Waypoint");
            var arrow = Panel(p.hud, "WaypointArrow");
            arrow.AddComponent<RectTransform>();
            drawer.mapMarkerImage = arrow.AddComponent<Image>();

            // The HUD's map button, with the count of markers not seen yet; the panel's close and hide-waypoint buttons.
            var mapButton = Button(p.hud, "MapButton", () => gm.playerInventory.OpenMap(false));
            var unseen = gm.unseenUpdatesMap = mapButton.AddComponent<CButtonUnseenUpdateManager>();
            unseen.text = Label(mapButton, "Count").GetComponent<Text>();
            unseen.background = Panel(mapButton, "Badge");
            Button(map, "Close", () => gm.playerInventory.CloseMap());
            Button(map, "HideWaypoint", drawer.HideCustomMarker);
            // A tap on the map's image puts the waypoint there.
            mapImage.AddComponent<MapImageTap>().drawer = drawer;

            // The player's own marker, the one the waypoint arrow points from.
            var playerMarker = p.player.AddComponent<CSimpleMarkerPlacer>();
            playerMarker.markerId = 1;
            playerMarker.markerRevealId = 666;

            // A ruin, placed on the island as a monument: its marker shows once the player has come within 10 units.
            // The prefab stands deep below the island: a copy wakes where the prefab stands, before the world places it,
            // and would be discovered at once by the player standing at the origin.
            var ruin = Prefab("Ruin");
            ruin.transform.position = new Vector3(0, -100, 0);
            var ruinMarker = ruin.AddComponent<CPersistentMarkerPlacer>();
            ruinMarker.markerId = 2;
            ruinMarker.revealId = 1;
            ruinMarker.needToBeDiscovered = true;
            ruinMarker.discoverRange = 10f;
            ruinMarker.surfaceBlockX = 3;
            ruinMarker.surfaceBlockY = 3;
            ruinMarker.surfaceBlock = true;
            p.world.monuments = new[] { new CWorldGameObject { prefab = ruin, monumentsMaxCount = 1 } }.Concat(p.world.monuments).ToArray();
        }

        /// <summary>
        /// The map image's tap handler: the tapped point in the image's own space (the canvas is in screen pixels, as the
        /// markers are placed) goes to the drawer, which puts the waypoint marker there and in the world.
        /// </summary>
        public class MapImageTap : MonoBehaviour, IPointerClickHandler
        {
            public CMapDrawer drawer;

            public void OnPointerClick(PointerEventData eventData)
            {
                Vector3 local = transform.InverseTransformPoint(new Vector3(eventData.position.x, eventData.position.y, 0));
                drawer.MoveCustomMarker(new Vector2(local.x, local.y));
            }
        }

        /// <summary>A map marker: an image (with the animator that "Highlight" triggers) and a text as its first child.</summary>
        static GameObject MarkerPrefab(string name)
        {
            var marker = Prefab(name);
            marker.AddComponent<RectTransform>();
            marker.AddComponent<Image>();
            marker.AddComponent<Animator>();
            Label(marker, "Text");
            return marker;
        }
    }
}
