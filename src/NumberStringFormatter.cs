/*
 * Shortens large numbers with a suffix letter, which each format string copies literally after the
 * rounded value: 1,500 gives "1.5k", 250,000 gives "250k", 2,500,000 gives "2.5M" and 150,000,000
 * gives "150M". Below 1,000 it prints a grouped whole number.
 */
using UnityEngine;

public class NumberStringFormatter : MonoBehaviour
{
    public static NumberStringFormatter instance;

    private void OnEnable()
    {
        if (instance == null)
            instance = this;
    }

    public string FormatNumber(double num)
    {
        if (num >= 1000000000000)
            return (num / 1000000000000D).ToString("0.#t");
        if (num >= 1000000000)
            return (num / 1000000000D).ToString("0.#b");
        if (num >= 100000000)
            return (num / 1000000D).ToString("0.#M");
        if (num >= 1000000)
            return (num / 1000000D).ToString("0.##M");
        if (num >= 100000)
            return (num / 1000D).ToString("0k");
        if (num >= 100000)
            return (num / 1000D).ToString("0.#k");
        if (num >= 1000)
            return (num / 1000D).ToString("0.##k");
        return num.ToString("#,0");
    }
}
