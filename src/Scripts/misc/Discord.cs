/*
 * Publishes Discord Rich Presence through the DiscordRPC client. Start connects and sets a first
 * presence, Update rebuilds it every updateInterval seconds and pumps the client every frame, and
 * quitting clears and disposes the client. The presence text is built from live counts of actors,
 * nations and provinces, the current planet and the active godpower, with each of those managers
 * checked for null before use. A single instance persists across scenes.
 */
using DiscordRPC;
using UnityEngine;
using System.Linq;
using MapGen;

public class Discord : MonoBehaviour
{
    public static Discord Instance;

    [SerializeField] private string applicationId = "YOUR_DISCORD_APPLICATION_ID";
    [SerializeField] private float updateInterval = 1f;

    private DiscordRpcClient client;
    /// <summary>
    /// Recorded once at Start, so the presence shows time since this session began.
    /// </summary>
    private System.DateTime startTime;
    private float updateTimer;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        startTime = System.DateTime.UtcNow;

        client = new DiscordRpcClient(applicationId);
        client.Initialize();

        UpdatePresence();
    }

    void Update()
    {
        // The client is null before Start and after OnApplicationQuit, and both cases skip the
        // update.
        if (client == null)
            return;

        updateTimer += Time.deltaTime;

        if (updateTimer >= updateInterval)
        {
            // Resetting to zero instead of subtracting drops any leftover time, so updates drift
            // slightly later than the interval.
            updateTimer = 0f;
            UpdatePresence();
        }

        // Called every frame, not only when the presence is rebuilt.
        client.Invoke();
    }

    private void UpdatePresence()
    {
        int actorCount = ActorManager.Instance != null
            ? ActorManager.Instance.GetAllActors().Count
            : 0;

        int nationCount = NationManager.Instance != null
            ? NationManager.Instance.nations.Count
            : 0;

        int provinceCount = 0;
        if (NationManager.Instance != null)
        {
            // Sums provinces over all nations; for example, nations with 2 and 3 provinces give 5.
            foreach (var nation in NationManager.Instance.nations)
                provinceCount += nation.provinces.Count;
        }

        string planetType = MapBox.instance != null
            ? MapBox.instance.planetType
            : "Unknown World";

        var planetAsset = AssetManager.Instance.planets.FirstOrDefault(p => p.id == planetType);
        // If no planet asset matches, the raw planet type id is shown instead.
        string planetName = planetAsset != null ? planetAsset.planetName : planetType;

        string detailsText = $"On {planetName} planet";

        if (GodpowersManager.Instance != null)
        {
            var power = GodpowersManager.Instance._activeGodpower;

            if (power != null)
            {
                // The display name falls back to the id, and the godpower part is omitted when
                // both are blank.
                string powerName = !string.IsNullOrWhiteSpace(power.name)
                    ? power.name
                    : power.id;

                if (!string.IsNullOrWhiteSpace(powerName))
                    detailsText += $" • Using {powerName}";
            }
        }

        RichPresence presence = new RichPresence
        {
            Details = detailsText,

            State = $"{actorCount} Actors | {nationCount} Nations | {provinceCount} Provinces",

            Timestamps = new Timestamps(startTime),

            Assets = new Assets
            {
                LargeImageKey = "infiniteboxw",
                LargeImageText = planetType
            }
        };

        client.SetPresence(presence);
    }

    private void OnApplicationQuit()
    {
        if (client != null)
        {
            client.ClearPresence();
            client.Dispose();
            // Clearing the field stops Update from touching the disposed client.
            client = null;
        }
    }
}
