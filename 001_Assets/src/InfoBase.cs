/*
 * Base for hover-revealed info panels. Pointer enter shows the examine button. Clicking it opens
 * the info panel and forces the timer to expire, so a subclass's timer check refreshes the text at
 * once. Pointer exit hides both.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class InfoBase : MonoBehaviour {

    public Button ExamineButton;
    public GameObject info;

    protected Timer timer = new Timer(5f);

    void Start() {
        ExamineButton.gameObject.SetActive(false);
        info.SetActive(false);
    }

    public void OnClickedExamine() {
        info.SetActive(true);
        timer.ForceExpire();
    }

    public void OnPointerEnter() {
        ExamineButton.gameObject.SetActive(true);
    }

    public void OnPointerExit() {
        ExamineButton.gameObject.SetActive(false);
        info.SetActive(false);
    }

    internal void AppendShippingAndTotal(StringBuilder builder, int shippingTotal, string totalStr) {
        builder.Append("\n");
        // The sign comes from shippingTotal and the number is printed as its absolute value. For
        // example, -30 appears as a minus sign followed by 30; zero also gets the minus sign.
        builder.Append(shippingTotal>0 ? "+ " : "- ");
        builder.AppendFormat(ScriptLocalization.FromShipping, Mathff.Abs(shippingTotal));
        builder.Append("\n--------------------\n");
        builder.AppendFormat(ScriptLocalization.TotalChangeLastYear , totalStr);
    }
}
