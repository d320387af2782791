/*
 * Drives one wok's cooking display, using one DragonBones armature for cooking, a second for the
 * finish effect, and a filled image as the progress bar. StartCooking plays the cooking clip and
 * shows the bar from zero, Cooking sets the fill, and EndCooking switches clips, hides the bar and
 * shows the finish effect for one second through a coroutine.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

public class WokCtrl : MonoBehaviour
{
    private UnityArmatureComponent animCooking;

    private UnityArmatureComponent animCookWin;

    private Image Progress;
    /// <summary>
    /// These child paths must exist, or Awake throws. The bar starts hidden and empty.
    /// </summary>
    void Awake()
    {
        animCooking = transform.Find("Cooking").GetComponent<UnityArmatureComponent>();
        animCookWin = transform.Find("CookWin").GetComponent<UnityArmatureComponent>();

        Progress = transform.Find("CanvasContainer/Canvas/Bg/progress").GetComponent<Image>();
        UIHelper.SetActive(false, Progress.transform.parent);
        Progress.fillAmount = 0;
    }

    void OnDestroy()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartCooking()
    {
        animCooking.animation.Play("chaocai");
        Progress.fillAmount = 0;
        UIHelper.SetActive(true, Progress.transform.parent);
    }

    public void EndCooking()
    {
        animCooking.animation.Play("guo");
        UIHelper.SetActive(true, animCookWin);
        animCookWin.animation.Play("win");
        Progress.fillAmount = 0;
        UIHelper.SetActive(false, Progress.transform.parent);
        StartCoroutine(CookingCoroutine());
    }

    System.Collections.IEnumerator CookingCoroutine(){
        yield return new WaitForSeconds(1);
        // The finish clip is stopped before its object is hidden, one second after EndCooking.
        animCookWin.animation.Stop(null);
        UIHelper.SetActive(false, animCookWin);
    }

    /// <summary>
    /// The value is written to Image.fillAmount, which Unity clamps to the range 0 to 1.
    /// </summary>
    public void Cooking(float value)
    {
        
        Progress.fillAmount = value;
    }
}
