using UnityEngine;

/// <summary>
/// Class for the manual page. Page will be started automatically if no save game is available.
/// </summary>
public class MenuHowTo : MonoBehaviour
{
    public GameObject[] howToPageArray;
    public GameObject arrowRight;
    public GameObject arrowLeft;
    private int howToPage = 0;
    private bool initialized = false;

    /// <summary>
    /// Resetting the flag makes the next Update call onEnable again, so the first page is chosen
    /// each time the manual is shown.
    /// </summary>
    public void OnDisable()
    {
        initialized = false;    
    }

    public void Update()
    {
        if (!initialized)
        {
            onEnable();
        }
    }

    public void toRight()
    {
        
        // Paging wraps around: right from the last page goes to page 0, and left from page 0 goes
        // to the last page.
        howToPage++;
        if (howToPage > howToPageArray.Length - 1)
        {
            howToPage = 0;
        }
        updatedHowToScreen();
    }

    public void toLeft()
    {
        howToPage--;
        if (howToPage < 0)
        {
            howToPage = howToPageArray.Length - 1;
        }
        updatedHowToScreen();
    }

    private void onEnable()
    {
        initialized = true;

        // get first page
        if(Manager.settings.controllerEnabled)
        {
            // Controller users start on page 2, so the array needs at least three pages.
            howToPage = 2;
        }
        else
        {
            howToPage = 0;
        }
        
        
		updatedHowToScreen();
    }

    /// <summary>
    /// Show/hide pages on button click
    /// </summary>
    private void updatedHowToScreen()
    {
        // show all buttons
        arrowRight.SetActive(true);
        arrowLeft.SetActive(true);
        //hide all pages
        for (int i = 0; i < howToPageArray.Length; i++)
        {
            howToPageArray[i].SetActive(false);
        }
        //show current page
        howToPageArray[howToPage].SetActive(true);
        // The arrow is hidden at either end, and auto-selection is refreshed only in those cases.
        if (howToPage == 0)
        {
            //hide left button
            arrowLeft.SetActive(false);
			Manager.uiController.updateAutoSelection();
        }
        else if (howToPage == howToPageArray.Length - 1)
        {
            //hide right button
            arrowRight.SetActive(false);
			Manager.uiController.updateAutoSelection();
        }
    }
}
