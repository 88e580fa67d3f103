/*
 * Collects a four-digit seed typed on the keyboard into four text slots, plus a verse name, and
 * hands both to Verses.CreateVerse. Keys are read every frame except while the name field has
 * focus. The ready object is shown only when all four slots are filled.
 */
using TMPro;
using UnityEngine;

public class VerseSeedInput : MonoBehaviour
{
    public TextMeshProUGUI digit1;

    public TextMeshProUGUI digit2;

    public TextMeshProUGUI digit3;

    public TextMeshProUGUI digit4;

    public TMP_InputField verseNameInput;

    public GameObject readyObject;

    TextMeshProUGUI[] digits;

    /// <summary>
    /// Number of filled slots, from 0 to 4, which is also the next slot to write.
    /// </summary>
    int currentIndex = 0;

    void Start()
    {
        digits = new TextMeshProUGUI[]
        {
            digit1,
            digit2,
            digit3,
            digit4
        };

        ClearAll();

        UpdateReadyObject();
    }

    void Update()
    {
        // Ignoring keys while the name field has focus keeps digits typed into the name out of the
        // seed.
        string typed = verseNameInput != null && verseNameInput.isFocused ? "" : Input.inputString;

        foreach (char c in typed)
        {
            if (char.IsDigit(c))
            {
                // Typing 7 then 3 fills slots one and two; a backspace clears slot two and moves
                // back to it. Digits past the fourth are dropped.
                AddDigit(c);
            }
            else if (c == '\b')
            {
                RemoveDigit();
            }
        }

        UpdateReadyObject();
    }

    void AddDigit(char c)
    {
        if (currentIndex >= digits.Length)
            return;

        digits[currentIndex].text = c.ToString();

        currentIndex++;
    }

    void RemoveDigit()
    {
        if (currentIndex <= 0)
            return;

        currentIndex--;

        digits[currentIndex].text = "";
    }

    void ClearAll()
    {
        foreach (var digit in digits)
        {
            digit.text = "";
        }

        currentIndex = 0;
    }

    void UpdateReadyObject()
    {
        if (readyObject != null)
        {
            readyObject.SetActive(currentIndex == 4);
        }
    }

    public void MakeVerse()
    {
        if (currentIndex < 4)
        {
            Debug.LogError("Seed is incomplete.");

            return;
        }

        if (
            verseNameInput == null ||
            string.IsNullOrWhiteSpace(verseNameInput.text)
        )
        {
            Debug.LogError("Verse name is empty.");

            return;
        }

        int[] seed = new int[4];

        for (int i = 0; i < 4; i++)
        {
            seed[i] = int.Parse(digits[i].text);
        }

        Verses.CreateVerse(verseNameInput.text, seed);
    }
}
