// Replacement for the NGUI kit's UILabel: a text widget; keeps its text and colour (UIWidget).
public class UILabel : UIWidget
{
	public string text = "";
}
