/*
 * Shows the villagers tied to one building in a scroll list built from a fixed pool of
 * PersonListItemUI rows. Start clears the content area and creates 30 rows. SetDataSource picks
 * the building and whether to list residents or workers. Update then rewrites every row each
 * frame, filling and showing the rows it needs and hiding the rest.
 */
using System.Collections.Generic;
using Assets.Code;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VillagerListUI : MonoBehaviour
{
    public PersonListItemUI PersonListItemUIPrefab;
    public Transform ContentRectTransform;
    public ScrollRect ScrollRect;

    private List<PersonListItemUI> listItems;
    private IResidence residentialSource;
    private IEmployer buildingAsEmployerSource;
    private Building buildingSource;
    private bool isResidence;

    private void Start()
    {
        for (int i = 0; i < ContentRectTransform.transform.childCount; i++)
        {
            Destroy(ContentRectTransform.GetChild(i).gameObject);
        }

        // The pool size is fixed here, so at most 30 residents or workers are ever shown.
        listItems = new List<PersonListItemUI>(30);
        for (int i = 0; i < listItems.Capacity; i++)
        {
            PersonListItemUI personListItemUi = Instantiate(PersonListItemUIPrefab);
            personListItemUi.transform.SetParent(ContentRectTransform, false);
            listItems.Add(personListItemUi);
        }
    }

    public void SetDataSource(GameObject dataSource, bool isResidence)
    {
        this.isResidence = isResidence;

        residentialSource = dataSource.GetComponent<IResidence>();
        buildingSource = dataSource.GetComponent<Building>();
        buildingAsEmployerSource = dataSource.GetComponent<IEmployer>();

        ScrollRect.velocity = new Vector2(0, -1000);
    }

    private void Update()
    {
        UpdateListView();
    }

    private void UpdateListView()
    {
        if (isResidence &&
            residentialSource != null &&
            !residentialSource.Equals(null))
        {
            List<Villager> residents = residentialSource.GetResidents();
            for (int index = 0; index < listItems.Count; index++)
            {
                if (index < residents.Count)
                {
                    listItems[index].Description.text = residents[index].name;
                    listItems[index].Villager = residents[index];
                    // The Hoh icon shows only when the resident's employer is this same building's
                    // IEmployer component.
                    listItems[index].SetHohIconVisible(residents[index].job != null &&
                                                       residents[index].job.employer == buildingAsEmployerSource);
                    listItems[index].gameObject.SetActive(true);
                }
                else
                {
                    listItems[index].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // Reached when listing workers, and also when the residence source is missing or
            // destroyed; buildingSource must then be set.
            List<Job> jobs = buildingSource.jobs;
            for (int index = 0; index < listItems.Count; index++)
            {
                // Rows follow job slots, so a vacant or null job leaves its row hidden and later
                // workers keep their slot index.
                if (index < jobs.Count && jobs[index] != null && jobs[index].HasEmployee())
                {
                    listItems[index].Description.text = jobs[index].Employee.name;
                    listItems[index].Villager = jobs[index].Employee;
                    listItems[index].gameObject.SetActive(true);
                    listItems[index].SetHohIconVisible(false);
                }
                else
                {
                    listItems[index].gameObject.SetActive(false);
                }
            }
        }
    }
}
