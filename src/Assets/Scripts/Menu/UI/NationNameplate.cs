/*
 * Screen-space label that follows a nation. Each frame it rewrites the name and total population,
 * projects the nation's center to the screen and scales the label by distance. Initialize must be
 * called first; until then Update does nothing.
 */
using UnityEngine;
using TMPro;

public class NationNameplate : MonoBehaviour
{
    public TextMeshProUGUI label;
    public Camera mainCamera;

    private Nation nation;

    public void Initialize(Nation nation)
    {
        this.nation = nation;

        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }

        UpdateLabel();
    }

    private void Update()
    {
        if (nation == null || label == null || mainCamera == null) return;

        // generate info
        UpdateLabel();

        // get center location
        Vector3 centerLocation = nation.GetCenterWorldPosition();

        // screen space position of the label
        Vector3 screenPos = mainCamera.WorldToScreenPoint(centerLocation);

        // hide if behind camera origin
        if (screenPos.z < 0)
        {
            label.gameObject.SetActive(false);
            return;
        }

        label.gameObject.SetActive(true);
        label.rectTransform.position = screenPos;

        // dynamic size
        float distance = Mathf.Max(Vector3.Distance(mainCamera.transform.position, centerLocation), 0.1f);

        // scale inversely with distance
        float size = 1 / (distance * 0.1f);

        // Size works out to 10 / distance, with distance floored at 0.1 so the division stays
        // finite: 10 units gives 1, 4 gives 2.5 clamped to 2, and 40 gives 0.25 clamped to 0.5.
        label.rectTransform.localScale = Vector3.one * Mathf.Clamp(size, 0.5f, 2);
    }

    private void UpdateLabel()
    {
        if (nation == null) return;

        int populationSize = 0;

        // sum population counts of every province
        foreach (var province in nation.provinces)
        {
            populationSize += province.population.Count;
        }

        label.text = $"{nation.name} ({populationSize})";
    }
}
