/*
 * Fills placeholder transforms with copies of child objects chosen by id. It listens to
 * DummyIngridient.sendIngridientSets while enabled, and each event names a parent transform and an
 * id. The template objects in the list are hidden on enable, so only their clones become visible.
 */
using UnityEngine;

using System;
using System.Linq;

public class IngridientsList : MonoBehaviour
{
    [Serializable]
    public class IngridientLink
    {
        [SerializeField]
        private string id;
        public string ID
        {
            get
            {
                return id;
            }
        }
        [SerializeField]
        private GameObject ingridientObject;
        public GameObject Object
        {
            get
            {
                return ingridientObject;
            }
        }
        public bool Used
        {
            get;
            set;
        }
    }

    [SerializeField]
    private IngridientLink[] ingridients;

    private void OnEnable()
    {
        foreach (IngridientLink item in ingridients)
        {
            item.Object.SetActive(false);
        }
        DummyIngridient.sendIngridientSets += SetIngridient;
    }

    /// <summary>
    /// A parent that already has a child is skipped, so repeated events do not stack clones. Links
    /// not yet used are preferred. Once all links with the id are used, the first link with that id
    /// is cloned again.
    /// </summary>
    private void SetIngridient(Transform t, string id)
    {
        if (t.childCount > 0)
            return;

        var ingridient = ingridients.Where(link => link.ID == id && !link.Used).FirstOrDefault();
        if (ingridient == null)
            ingridient = ingridients.Where(link => link.ID == id).FirstOrDefault();
        if (ingridient != null && ingridient.Object)
        {
            GameObject obj = ingridient.Object;

            // The clone is parented to the target, then placed at its local origin with zero
            // rotation, and activated because the template is inactive.
            obj = Instantiate(obj, t);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localEulerAngles = Vector3.zero;
            obj.SetActive(true);
            ingridient.Used = true;
        }
        else
        {
            // Also reached when a link with the id exists but has no object assigned.
            Debug.LogError("[GameObject]" + name + ": в списке частей нет части с id \"" + id + "\"");
        }
    }

    private void OnDisable()
    {
        DummyIngridient.sendIngridientSets -= SetIngridient;
    }
}
