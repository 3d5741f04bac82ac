/// <summary>
/// Four diary states: closed, open, and the two moves between them.
/// </summary>
public enum DiaryState { CLOSED, OPENING, OPEN, CLOSING }
