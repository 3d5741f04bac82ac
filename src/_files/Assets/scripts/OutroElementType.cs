/// <summary>
/// Three kinds of outro element: normal, subtitle and company.
/// </summary>
public enum OutroElementType { NORMAL, SUBTITLE, COMPANY }
