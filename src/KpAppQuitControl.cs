/*
 * Opens a localized quit-confirmation box when Escape is pressed and quits the application on OK.
 * A flag stops a second box from opening until the No callback clears it.
 */
using UnityEngine;

public class KpAppQuitControl : MonoBehaviour {

	public KpMessageBox quitMessageBox;
	private bool isQuitBoxShown = false;

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Guards against stacking copies while one box is still open.
			if(!isQuitBoxShown){
				ShowQuitMessageBox();
			}
		}
	}

	private void ShowQuitMessageBox(){
		KpMessageBox message = Instantiate (quitMessageBox);
		message.do_not_hide_on_ok = false;
		message.on_ok = Quit;
		message.on_no = Handle_OnQuitBoxClosed;
		
		message.gameObject.SetActive(true);
		message.Show (KpExtendedMethod.Tr("QUIT"), KpExtendedMethod.Tr("ARE_YOU_SURE_QUIT"));

		isQuitBoxShown = true;
	}

	private void Quit(){
		Application.Quit();
	}

	private void Handle_OnQuitBoxClosed() {
		isQuitBoxShown = false;
	}
}
