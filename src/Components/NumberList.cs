/*
 * Holds a list of doubles together with a text form in which the values are joined by "|". Each
 * constructor fills both from a single input.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class NumberList
{
    public string Text;

    public List<double> Values;

    public NumberList()
    {
    }

    public NumberList(List<double> L)
    {
        this.Values = L;
        this.Text = convertToTable(L);
    }

    public NumberList(string JSON)
    {
        Values = convertTo(JSON);
        Text = JSON;
    }

    public string ToText()
    {
        return string.Join("|", Values.ToArray());
    }

    public List<double> ValuesFromText()
    {
        return Text.Split('|').ToList().Select(eval => double.Parse(eval.Replace(";", "."), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture)).ToList();
    }

    private string convertToTable(List<double> L)
    {
        return string.Join("|", L.ToArray());
    }

    private List<double> convertTo(string JSON)
    {
        if (JSON.Length > 0)
        {
            // An empty string yields the single value -1; otherwise commas become dots before an
            // invariant-culture parse, so "1,5|2" gives 1.5 and 2.
            return JSON.Split('|').ToList().Select(eval => double.Parse(eval.Replace(",", "."), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture)).ToList();
        }

        return new List<double>() { -1 };
    }
}
