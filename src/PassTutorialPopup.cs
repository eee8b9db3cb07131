/*
 * A popup with two views. The interact view offers a free reward, a paid product and a close
 * button. Closing switches to a confirm view, whose return button goes back and whose give-up
 * button closes the popup. The free reward adds 100 coins and sets the next-level shield count to
 * 3. The paid product starts a PassTutorial purchase and is locked only when PurChaseSuccess is
 * called. Disabled buttons and greyed images stay that way after reopening, because OnEnable only
 * resets which view is shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PassTutorialPopup : MenuPanel
{
    [Space]
    [Header("freeGain")]
    public Button freeGainBtn;
    public Image baseImg;
    [Header("purcahse")]
    public Button purchaseBtn;
    public Image base2Img;
    [Header("close")]
    public Button closeBtn;

    
    [Space]
    [Header("return")]
    public Button returnBtn;
    [Header("giveup")]
    public Button giveupBtn;
    [Space]
    [Header("Interact panel")]
    public GameObject InteractPart;
    [Header("Confirm panel")]
    public GameObject ConfirmPart;

    private Products product;
    private bool IsBuyed = false;

    private void OnEnable()
    {
        // Each enable starts on the interact view, even if the popup was closed from the confirm
        // view.
        InteractPart.SetActive(true);
        ConfirmPart.SetActive(false);
    }
    // Start is called before the first frame update
    private void Start()
    {
        product = Products.PassTutorial;
        freeGainBtn.onClick.AddListener(freeGainBtn_onClick);
        purchaseBtn.onClick.AddListener(purchaseBtn_onClick);
        closeBtn.onClick.AddListener(closeBtn_onClick);
        returnBtn.onClick.AddListener(returnBtn_onClick);
        giveupBtn.onClick.AddListener(giveupBtn_onClick);
    }

    private void freeGainBtn_onClick()
    {
        Debug.Log("免费领取了新手挑战礼物");
        // Nothing shown here turns the button back on, so the free reward can be collected once
        // while this instance exists.
        freeGainBtn.interactable = false;
        baseImg.color = Color.grey;
        SaveManager.Instance.AddCoinsOutsideOfStage(100);
        SaveManager.Instance.SetPlayerNextLevelShieldCount(3);

    }

    private void purchaseBtn_onClick()
    {
        // Blocks a second purchase request once PurChaseSuccess has run.
        if (IsBuyed)
        {
            return;
        }

        Debug.Log("付费领取新手挑战礼物");
        Plugin_Miririo.Instance.Buy(product.ToString());
    }

    public void PurChaseSuccess()
    {
        purchaseBtn.interactable = false;
        base2Img.color = Color.grey;
        IsBuyed = true;
    }

    private void closeBtn_onClick()
    {
        InteractPart.SetActive(false);
        ConfirmPart.SetActive(true);

    }

    private void returnBtn_onClick()
    {
        ConfirmPart.SetActive(false);
        InteractPart.SetActive(true);
        // Returning also disables the purchase button, so the paid product can be bought only
        // before the confirm view has been opened.
        purchaseBtn.interactable = false;

    }
    private void giveupBtn_onClick()
    {
        ButtonCloseCurrentPopup();

    }
    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);
        Debug.Log("PassTutorialPopup Windows opened");
    }

    public override void OnWillClose()
    {
        base.OnWillClose();
    }
}
