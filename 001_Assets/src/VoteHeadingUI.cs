/*
 * Sets the localization term on the child named VoteItemText.
 */
using I2.Loc;
using UnityEngine;

public class VoteHeadingUI : MonoBehaviour
{
    public void SetTerm(string term)
    {
        string val = transform.Find("VoteItemText").GetComponent<Localize>().Term = term;
    }
}
