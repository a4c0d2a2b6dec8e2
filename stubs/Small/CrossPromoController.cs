// Stand-in for Area730 Cross Promo's CrossPromoController: showing the promo window prints a line and is counted.
using UnityEngine;

namespace Area730.CrossPromo
{
    public class CrossPromoController
    {
        public static CrossPromoController Instance { get; } = new CrossPromoController();

        public int ShownCount { get; private set; }

        static CrossPromoController()
        {
            Engine.ResetHooks.Add(() => Instance.ShownCount = 0);
        }

        public void ShowPromoWindow()
        {
            ShownCount++;
            Debug.Log("CrossPromo: promo window shown (" + ShownCount + ")");
        }
    }
}
