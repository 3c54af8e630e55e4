/*
 * Two named counters, one for ints and one for floats, add up values and then write themselves
 * into a string dictionary for a metrics batch. Reset sets a counter back to zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class MetricStatInt
{
	int m_Value;
	string m_Name;

	public MetricStatInt(string lName)
	{			
		m_Name= lName;
		Reset();
	}

	public void Reset()
	{
		m_Value = 0;
	}

	public void Increment(int lValue)
	{
		m_Value += lValue;
	}

	public void Decrement(int lValue)
	{
		m_Value -= lValue;
	}

	public void Metric(Dictionary<string, string> lMetric)
	{
		// Dictionary.Add throws if the name is already a key, so each stat can be written only
		// once per dictionary.
		lMetric.Add (m_Name, m_Value.ToString());
	}
}

public class MetricStatFloat
{
	float m_Value;
	string m_Name;

	public MetricStatFloat(string lName)
	{			
		m_Name= lName;
		Reset();
	}

	public void Reset()
	{
		m_Value = 0;
	}

	public void Increment(float lValue)
	{
		m_Value += lValue;
	}

	public void Decrement(float lValue)
	{
		m_Value -= lValue;
	}

	public void Metric(Dictionary<string, string> lMetric)
	{
		// The int cast truncates toward zero: 2.9 is written as "2" and -1.5 as "-1".
		lMetric.Add (m_Name, ((int)m_Value).ToString());
	}
}
