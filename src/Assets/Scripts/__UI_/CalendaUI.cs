/*
 * Shows the calendar: the date and year texts refresh on Calenda day, month and year events and
 * once on enable, while the day bar's fill follows Calenda.DayProgress every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CalendaUI : MonoBehaviour
{
    [SerializeField] private Image dayBarFill;
    [SerializeField] private TMP_Text dateText;
    [SerializeField] private TMP_Text yearText;

    private RectTransform fillRect;
    private float fullWidth;

    void Awake()
    {
        if (dayBarFill != null)
        {
            fillRect  = dayBarFill.rectTransform;
            fullWidth = fillRect.sizeDelta.x;
        }
    }

    void OnEnable()
    {
        // Subscribed here and removed in OnDisable as a pair, so a disabled UI gets no events; the
        // immediate RefreshText covers changes missed while disabled.
        Calenda.OnDayChanged   += RefreshText;
        Calenda.OnMonthChanged += RefreshText;
        Calenda.OnYearChanged  += RefreshText;
        RefreshText();
    }

    void OnDisable()
    {
        Calenda.OnDayChanged   -= RefreshText;
        Calenda.OnMonthChanged -= RefreshText;
        Calenda.OnYearChanged  -= RefreshText;
    }

    void Update()
    {
        if (dayBarFill == null || Calenda.Instance == null) return;
        // Fill to current day progress every frame
        dayBarFill.fillAmount = Mathf.Clamp01(Calenda.DayProgress);
    }

    private void RefreshText()
    {
        if (dateText != null)
            dateText.text = $"{Ordinal(Calenda.Day)} of {Calenda.MonthName}";

        if (yearText != null)
            yearText.text = $"{Calenda.Year}";
    }

    private string Ordinal(int number)
    {
        // Last two digits 11 to 13 always take th: 11th and 112th, but 21st and 102nd.
        if (number % 100 >= 11 && number % 100 <= 13) return number + "th";
        return (number % 10) switch
        {
            1 => number + "st",
            2 => number + "nd",
            3 => number + "rd",
            _ => number + "th",
        };
    }
}
