/*
 * Passes clicks on this button to the shared ShareToServices instance, which carries out the
 * share.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent( typeof( Button ) )]
public class ButtonShareToServices : MonoBehaviour
{
	public void Start()
	{
		GetComponent<Button>().onClick.AddListener( Share );
	}

	private void Share()
	{
		SingletonBehaviour<ShareToServices>.Instance.Share();
	}
}
