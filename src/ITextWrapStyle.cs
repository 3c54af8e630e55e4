/// <summary>
/// Named wrap style returning success and wrapped text via an out parameter.
/// </summary>
public interface ITextWrapStyle
{
	string name { get; }

	bool WrapText(string text, out string finalText, int maxLineCount, bool keepCharCount, bool wrapLineColors, bool useEllipsis = false);
}
