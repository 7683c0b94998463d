using System;

/// <summary>
/// A named amount, such as a module bonus or what a power-up adds to a stat.
/// </summary>
[Serializable]
public class NameValuePair
{
	public string name;
	public float value;
}
