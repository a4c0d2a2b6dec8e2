// Stand-in for HUD Navigation System's HUDNavigationElement: a marker component the scripts only hold.
using UnityEngine;

namespace SickscoreGames.HUDNavigationSystem
{
    public class HUDNavigationElement : MonoBehaviour
    {
    }
}
