// Stand-in for NGUI's BMSymbol (NGUI not shipped): a character sequence drawn as one sprite, with its advance.
[System.Serializable]
public class BMSymbol
{
	public string sequence;
	public int advance;
}
