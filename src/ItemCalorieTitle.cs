/*
 * Shows a calorie tab in one of three exclusive looks and scales it on hover. SelectAt, Selected
 * and UnSelected each activate one of three objects and set the label white or black. Hover scales
 * the tab to 1.08 and back to 1 over 0.2 seconds and informs the button attribute component.
 */
using DG.Tweening;
using UnityEngine;

public class ItemCalorieTitle : MonoBehaviour
{
    public ItemBtnAttr btnAttr;

    public GameObject selected;

    public GameObject selectAt;
    public GameObject unSelected;
    public UILabel tagLabel;

    void Awake()
    {
    }

    public void OnHoverOver()
    {
        this.transform.DOScale(1.08f, 0.2f).SetEase(Ease.InOutBack).Play();

        btnAttr.Hover(true);
    }

    public void OnHoverOut()
    {
        this.transform.DOScale(1f, 0.2f).SetEase(Ease.InOutBack).Play();

        btnAttr.Hover(false);
    }


    public void SelectAt()
    {
        selectAt.SetActive(true);
        selected.SetActive(false);
        unSelected.SetActive(false);
        tagLabel.color = Color.white;
    }
    public void Selected()
    {
        selectAt.SetActive(false);
        selected.SetActive(true);
        unSelected.SetActive(false);
        tagLabel.color = Color.white;
    }

    public void UnSelected()
    {
        selectAt.SetActive(false);
        selected.SetActive(false);
        unSelected.SetActive(true);
        tagLabel.color = Color.black;
    }

    public void OpenRedDot(bool index = true)
    {
    }


}
