/*
 * Two-tab test list. Init finds the tabs, pages and list populators when none are set, then
 * refreshes after a short delayed call. SwitchTab runs on each toggle's change event: it records a
 * newly selected tab in TestListFrame.currentTab, greys or whitens that tab's label, shows only
 * the current page and reloads its list. RefreshUI fills tab 0 with 1 to 20 ascending and tab 1
 * with 20 down to 1.
 */
using System.Collections;

public class TestListFrameWrapper : GUIFrameWrapper
{
    public System.Collections.Generic.List<InfiniteListPopulator> listPopulator = new System.Collections.Generic.List<InfiniteListPopulator>();

    public System.Collections.Generic.List<UIToggle> tabs = new System.Collections.Generic.List<UIToggle>();
    public System.Collections.Generic.List<UnityEngine.GameObject> tabFrames = new System.Collections.Generic.List<UnityEngine.GameObject>();


    public UILabel lb_toggleValue;

    protected  void RefreshUI()
    {
        System.Collections.ArrayList dataList = new System.Collections.ArrayList();

        // listPopulator must hold an entry at index currentTab, even for a tab whose data list
        // stays empty.
        if (TestListFrame.currentTab == 0)
        {
            for (int i = 0; i < 20; i++)
            {
                dataList.Add(i + 1);
            }
        }
        else if (TestListFrame.currentTab == 1)
        {
            for (int i = 20; i > 0; i--)
            {
                dataList.Add(i);
            }
        }

        this.listPopulator[TestListFrame.currentTab].InitTableView(dataList, null, 0, InfiniteListPopulator.InitAcimationType.NONE);
    }

    public void SwitchTab()
    {
        // UIToggle.current is the toggle whose change fired, so i is its position in tabs. A
        // toggle being turned off only greys its own label and leaves currentTab alone.
        int i = this.tabs.IndexOf(UIToggle.current);
        if (UIToggle.current.value)
        {
            TestListFrame.currentTab = i;
            lb_toggleValue.text = UIToggle.current.name;

            this.OnTabSwitched(true, i);
        }
        else
        {
            this.OnTabSwitched(false, i);
        }

        //show image
        for (int j = 0; j < this.tabFrames.Count; j++)
        {
            if (j != TestListFrame.currentTab)
            {
                this.tabFrames[j].SetActive(false);
            }
            else
            {
                this.tabFrames[j].SetActive(true);
            }
        }

        // The list reloads on every change event, including deselects.
        this.RefreshUI();
    }

    public void Init()
    {
        // A blank placeholder prefab holds no tabs: the prefab's two (toggle "tab0"/"tab1" calling
        // SwitchTab, page "page0"/"page1" with its list and TestListItem row) are made here.
        if (this.tabs.Count == 0)
        {
            for (int i = 0; i < 2; i++)
            {
                UIToggle tab = transform.Find("tab" + i).GetComponent<UIToggle>();
                // The handler is added only inside the empty-list branch, so repeated Init calls
                // do not stack handlers.
                EventDelegate.Add(tab.onChange, SwitchTab);
                this.tabs.Add(tab);
                this.tabFrames.Add(transform.Find("page" + i).gameObject);
                // Only the page for the stored currentTab starts active; because currentTab is
                // static, the frame reopens on the last tab used.
                this.tabFrames[i].SetActive(i == TestListFrame.currentTab);
                this.tabFrames[i].transform.Find("itemPrefab").gameObject.AddComponent<TestListItem>();
                this.listPopulator.Add(this.tabFrames[i].GetComponent<InfiniteListPopulator>());
            }
        }
        // The refresh runs 0.1 seconds later through a coroutine, not immediately.
        StartCoroutine(DelayCallFun.DoDelay(delegate ()
        {
            RefreshUI();
        }, 0.1f));
    }

    public void OnTabSwitched(bool bSelect, int idx)
    {
        UnityEngine.Component toggleComp = this.tabs[idx];
        UISprite tabSprite = toggleComp.GetComponent<UISprite>();

        UnityEngine.Transform nameTra = toggleComp.transform.Find("Label");
        // Tabs without a Label child are left unchanged.
        if (nameTra != null)
        {
            UILabel textLabel = nameTra.GetComponent<UILabel>();
            if (!bSelect) textLabel.color = UnityEngine.Color.gray;
            else textLabel.color = UnityEngine.Color.white;

        }
    }
}
