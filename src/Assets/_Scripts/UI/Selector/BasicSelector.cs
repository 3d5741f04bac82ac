/// <summary>
/// Concrete selector that uses the base Selector behaviour unchanged.
/// </summary>
public class BasicSelector<T> : Selector<T> where T : ISelectable {
	
}
