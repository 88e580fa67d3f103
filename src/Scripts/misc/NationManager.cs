/*
 * Creates nations and provinces and advances province growth once per in-game day. FoundNation
 * claims the founder's current nation cell, creates a first province there and registers the
 * nation with the UI. EstablishProvince moves a founder out of their province into a new one of
 * the same nation at a given position. Both return null for an already claimed cell, and nation
 * and province ids come from counters that only go up.
 */
using MapGen;
using UnityEngine;

public class NationManager : MonoBehaviour
{
    public static NationManager Instance;

    private int nextNationId  = 1;
    private int nextProvinceId = 1;

    public System.Collections.Generic.List<Nation> nations = new System.Collections.Generic.List<Nation>();

    void Awake() { Instance = this; }

    /// <summary>
    /// Pairing the subscription with OnDisable keeps a disabled manager from receiving day ticks.
    /// </summary>
    void OnEnable()  { Calenda.OnDayChanged += TickAllProvincesExpansion; }
    void OnDisable() { Calenda.OnDayChanged -= TickAllProvincesExpansion; }

    private void TickAllProvincesExpansion()
    {
        foreach (Nation nation in nations)
        {
            foreach (Province province in nation.provinces)
            {
                // One day's worth of expansion per calendar day.
                province.TickExpansion(1f);
                province.TryAssignMissionary();
            }
        }
    }

    public Nation FoundNation(Actor founder, string nationName)
    {
        if (founder == null) return null;

        Vector3Int centerCell = NationGrid.Instance.WorldToNationCell(founder.position);
        // Returns before anything is created, so a failed founding leaves no nation, province or
        // id used.
        if (NationGrid.Instance.IsClaimed(centerCell)) return null;

        // Saturation 0.6-1 and value 0.7-1 keep nation colours vivid and not too dark.
        Color nationColor = Random.ColorHSV(0f, 1f, 0.6f, 1f, 0.7f, 1f);

        Nation nation = new Nation(nextNationId++, nationName, founder, nationColor);
        nations.Add(nation);

        // A nation named "Avalon" gets a first province called "Avalon Heartland".
        Province firstProvince = CreateProvince(nation, $"{nationName} Heartland", founder);
        NationGrid.Instance.ClaimTile(centerCell, firstProvince);

        founder.province = firstProvince;

        Vector3Int center = firstProvince.GetCenterTile();
        // The campfire goes on the province's GetCenterTile result rather than directly on
        // centerCell.
        firstProvince.SpawnCampfire(center);

        NationUI.Instance.RegisterNation(nation);
        Debug.Log($"🏛️ Nation founded: {nation.name} by {founder.actorName}");
        return nation;
    }

    public Province EstablishProvince(Actor founder, Vector3 worldPos)
    {
        Vector3Int cell = NationGrid.Instance.WorldToNationCell(worldPos);
        // A founder with no province or a claimed target cell gets null, and nothing changes.
        if (founder.province == null || NationGrid.Instance.IsClaimed(cell)) return null;

        Nation nation = founder.province.nation;
        founder.province.population.Remove(founder);

        // The number is computed before CreateProvince adds the new one, so a nation that already
        // has 2 provinces names this one "Province 3".
        Province province = CreateProvince(nation, $"{nation.name} Province {nation.provinces.Count + 1}", founder);
        NationGrid.Instance.ClaimTile(cell, province);
        founder.province = province;
        province.SpawnCampfire(cell);

        Debug.Log($"Province founded: {province.name} by {founder.actorName}");
        return province;
    }

    private Province CreateProvince(Nation nation, string name, Actor founder)
    {
        Province p = new Province(nextProvinceId++, name, nation, founder);
        nation.provinces.Add(p);
        return p;
    }
}
