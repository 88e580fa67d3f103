/*
 * Runs the in-game calendar. Real time scaled by TimeScale builds up in dayTimer, and each full
 * SecondsPerDay advances one day and raises static day, month and year events that other systems
 * subscribe to. Days run from 1 to DaysPerMonth, months cycle through the Months array, and the
 * year rolls over after the last month. The static getters read through Instance, so they need the
 * persistent instance to exist.
 */
using UnityEngine;
using System;

public class Calenda : MonoBehaviour
{
    public static Calenda Instance { get; private set; }

    public static event Action OnDayChanged;
    public static event Action OnMonthChanged;
    public static event Action OnYearChanged;

    public static readonly string[] Months = { "Gecko", "BlueNight", "Krummple", "Dank", "Xiphos", "Bodelcome", "Finnja", "Blahaj" };

    public const float SecondsPerDay = 5f; // 1 in-game day = 5 seconds
    public const int DaysPerMonth = 15;
    
    public static float TimeScale { get; private set; } = 1f;

    public static void SetTimeScale(float scale)
    {
        // A scale of 0 stops the calendar, and 500 is the upper limit.
        TimeScale = Mathf.Clamp(scale, 0f, 500f);
        Debug.Log($"Time scale set to {TimeScale}x");
    }
    

    [SerializeField] private int year = 1;
    [SerializeField] private int monthIndex = 0; // 0 - 7
    [SerializeField] private int day = 1;        // 1 - 15

    private float dayTimer;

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

    void Update()
    {
        if (!Globals.IsActive || !DebugMenu.TimeActive)
            return;
        dayTimer += Time.deltaTime * TimeScale;

        // At high scales one frame can cover several days: at 500x a 0.05 s frame adds 25 s,
        // giving five AdvanceDay calls and five day events in that frame.
        while (dayTimer >= SecondsPerDay)
        {
            dayTimer -= SecondsPerDay;
            AdvanceDay();
        }
    }

    private void AdvanceDay()
    {
        day++;
        // The event fires before the rollover check, so after day 15 listeners see Day = 16 during
        // the event, and only then is it reset to 1 and the month advanced.
        OnDayChanged?.Invoke();

        if (day > DaysPerMonth)
        {
            day = 1;
            AdvanceMonth();
        }
    }

    private void AdvanceMonth()
    {
        monthIndex++;

        if (monthIndex >= Months.Length)
        {
            monthIndex = 0;
            year++;
            // At a year rollover the year event fires before the month event.
            OnYearChanged?.Invoke();
        }

        OnMonthChanged?.Invoke();
    }

    // ==============
    // Public Getters
    // ==============

    public static int Year => Instance.year;
    public static int Day => Instance.day;
    public static int MonthIndex => Instance.monthIndex;
    public static string MonthName => Months[Instance.monthIndex];
    /// <summary>
    /// Ranges from 0 up to just under 1 within the current day.
    /// </summary>
    public static float DayProgress => Instance.dayTimer / SecondsPerDay;

    public static string GetFormattedDate()
    {
        return $"Day {Day} of {MonthName}, Year {Year}";
    }
    public static void SetDate(int newYear, int newMonthIndex, int newDay)
    {
        // Out-of-range input is clamped: SetDate(0, 9, 20) gives year 1, month index 7 and day 15.
        Instance.year = Mathf.Max(1, newYear);
        Instance.monthIndex = Mathf.Clamp(newMonthIndex, 0, Months.Length - 1);
        Instance.day = Mathf.Clamp(newDay, 1, DaysPerMonth);
        Instance.dayTimer = 0f; // reset time accumulator to avoid double-ticks
    }
}
