using UnityEngine;

public class CoinShopController : MonoBehaviour
{
    public delegate void UpdateCoin();
    public static event UpdateCoin updateCoin;

    // called once a purchase has credited coins or ads free
    public static void CoinUpdated()
    {
        if (updateCoin != null)
        {
            updateCoin();
        }
    }
}
