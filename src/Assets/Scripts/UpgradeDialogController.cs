/*
 * Dialog buttons: the shop button opens ShopDialog and hides this dialog, and continue only hides
 * it.
 */
using UnityEngine;

public class UpgradeDialogController : MonoBehaviour
{
    public GameObject ShopDialog;
    public void OnClickShopBtn()
    {
        ShopDialog.SetActive(true);
        gameObject.SetActive(false);
    }
    public void OnclickContinueGame()
    {
        gameObject.SetActive(false);
    }
}
