/*
 * Tags a highlight object with the Spinner.Highlight type that SetHighlight matches.
 */
using UnityEngine;

public class SpinnerHighlighter : MonoBehaviour
{
	public Spinner.Highlight m_type;
}
