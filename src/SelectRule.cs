using InterMsg;

/// <summary>
/// A filter over items: true keeps the item.
/// </summary>
public delegate bool SelectRule(InterItem item);
