/*
 * On Start, appends every direct child of this object to buttonList, after any entries set in the
 * inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainUISystemManager : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> buttonList;

    private void Start()
    {
        for(int i = 0; i < transform.childCount; i++)
        {
            buttonList.Add(transform.GetChild(i).gameObject);
        }
    }

    private void SetButtonAction()
    {

    }

}
