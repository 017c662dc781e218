using UnityEngine;

/// <summary>
/// Copies another UILabel's text onto the specified UILabel once it differs, then disables itself.
/// </summary>
public class UILabelCopy : MonoBehaviour
{
	[SerializeField] UILabel label = null;
	[SerializeField] UILabel copybase = null;

	void Update ()
	{
		if (label != null && copybase != null) {
			if (label.text != copybase.text) {
				label.text = copybase.text;
				enabled = false;
			}
		}
	}
}
