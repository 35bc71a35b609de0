// Stand-in for Camera Filter Pack's Manga Flash Color filter (nothing is rendered here): a plain component switched on and off.
using UnityEngine;

public class CameraFilterPack_Drawing_Manga_Flash_Color : MonoBehaviour
{
}
