using System.Collections.Generic;
using I2.Loc;
using TMPro;
using UnityEngine;

/// <summary>
/// One option of the running vote: the number chat types for it, its title and the names of
/// those who voted for it, each name at most once. Expects children named Index, Name (with a
/// Localize) and Votes.
/// </summary>
public class ActiveVoteUI : MonoBehaviour
{
    public List<string> Votes = new List<string>();

    private int index;
    private Votable votable;

    public void SetVotable(int index, Votable votable)
    {
        this.index = index;
        this.votable = votable;
        transform.Find("Index").GetComponent<TextMeshProUGUI>().text = index.ToString();
        var name = transform.Find("Name");
        name.GetComponent<Localize>().Term = votable.GetTitleTerm();
        name.GetComponent<TextMeshProUGUI>().color = votable.color;
        ShowVotes();
    }

    public int GetIndex()
    {
        return index;
    }

    public Votable GetVotable()
    {
        return votable;
    }

    public void AddVoter(string username)
    {
        if (!Votes.Contains(username))
        {
            Votes.Add(username);
            ShowVotes();
        }
    }

    public void RemoveVoter(string username)
    {
        if (Votes.Remove(username))
            ShowVotes();
    }

    private void ShowVotes()
    {
        transform.Find("Votes").GetComponent<TextMeshProUGUI>().text = Votes.Count.ToString();
    }
}
