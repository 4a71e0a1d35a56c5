/// <summary>
/// Layers the cards move between: laid on the table they are inert, back in the hand they are on
/// the hand cards' layer.
/// </summary>
public enum LayerNum {
	World = 0,
	Default = 9
}
