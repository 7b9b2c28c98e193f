/*
 * Drives one desktop slot. It holds the slot's app, shades the slot when the app's energy is zero
 * or below, opens the app's GUI, and lets an app be dragged onto another slot. A press starts a
 * half-second hold. Once the hold ends, LateUpdate makes the slot follow the pointer and moves the
 * slot it overlaps into this slot's original spot, remembering that slot in the shared static
 * field. On release the two slots trade apps and empty flags for 5 ram.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
/// <summary>
/// 此组件挂在Positionbase上，所有号码位由此驱动
/// </summary>
public class PositionBase : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool fixedapp;
    public bool isClock;
    /// <summary>
    /// Empty slots still hold a blank AppBase, so per-frame updates and energy changes applied to
    /// empty slots have an object to act on.
    /// </summary>
    public bool empty=true;
    public PositionBase prev;
    public PositionBase[] next;
    public Button button;
    public Text energydisplay;
    public AppBase currentapp; //原本private型，后改为public型以利开发
    public Vector3 originalpos;
    public GameObject shadepanel;
    [SerializeField]
    private float _TriggerRange;
    /// <summary>
    /// Works as both hold timer and drag flag: positive while the press counts down, 0 when idle,
    /// and negative while dragging.
    /// </summary>
    private float followState;
    /// <summary>
    /// Static, so every slot shares the single slot currently displaced by a drag.
    /// </summary>
    private static GameObject swapped;
    /// <summary>
    /// OpenGUI refuses while this is above 0, and every drag frame resets it to 0.2.
    /// </summary>
    private float openguicd;
    [SerializeField]
    private Transform localParent;

    private void Awake()
    {
        followState = 0;
        openguicd = 0;

        localParent=transform.parent;
        originalpos = transform.localPosition;
        // A slot with no assigned app gets a blank AppBase. An assigned non-clock app is installed
        // with its own GUI instance, using the serialized button for its icon. A clock keeps its
        // app without a GUI, and its empty flag stays as serialized.
        if (currentapp == null) 
        {
            currentapp = ScriptableObject.CreateInstance<AppBase>();
            
        }
        else if(!isClock)
        {
            empty=false;
            button.image.sprite = currentapp._Icon;
            currentapp.gui = Instantiate(currentapp.guiprefab);
            currentapp.gui.transform.SetParent(FindObjectOfType<Canvas>().transform, false);
            currentapp.gui.app = currentapp;
        }

        currentapp.position = this;
        currentapp.Energy = currentapp.maxenergy;
        if(!isClock){
            button=GetComponent<Button>();
        }
        
    }

   

    private void Update()
    {
        openguicd -= Time.deltaTime;

        #region 时钟和正常App轨道分离
        // Clock slots skip the swap, shade and currentapp.Update steps, but LateUpdate still calls
        // UpdateValues on their app.
        if(isClock){
            return;
        }
        #endregion


        #region 交换功能
        // Once the hold time passes, followState goes slightly below 0, and LateUpdate then starts
        // the drag.
        if(followState >0)
        {
            followState -= Time.deltaTime;
        }
        else if(followState == 0 && swapped != this.gameObject)
        {
            // A slot that is idle and not displaced by another drag is put back at its original
            // position every frame.
            transform.localPosition = originalpos;
        }

        #endregion

        #region 遮罩

        if(currentapp.Energy>0)
        {
            shadepanel.SetActive(false);
        }
        else
        {
            shadepanel.SetActive(true);
        }
        // Empty slots are unshaded in normal view only. In data view the energy rule applies, so
        // an empty slot with drained energy shows the shade.
        if(empty&&!Singleton<DesktopManager>.Instance.displaymode)
        {
            shadepanel.SetActive(false);
        }
        #endregion

        currentapp.Update();
    }

    private void LateUpdate()
    {
        currentapp.UpdateValues();

        if(followState < 0)
        {
            OnPointerMove();
        }
    }
    

    #region 打开app GUI
    public void OpenGUI()
    {
        if(!empty&&!Singleton<DesktopManager>.Instance.displaymode&& openguicd <= 0)//empty应用(没安)时或在数据报表模式(改页面)时不能打开GUI，冷却不为0时也不能打开
        {
            Singleton<AudioManager>.Instance.PlaySound(1);

            currentapp.gui.Reappear();
        }
    }

    #endregion

    #region 输入相关
    //实现两个接口
    public void OnPointerDown(PointerEventData eventData)
    {


        #region Swap
        // Empty slots cannot start a drag, but they can still be the target of one.
        if(fixedapp || empty || isClock)
        {
            return;
        }
        followState = 0.5f;//这个值通过实验设置
        //按住一段时间后可以开始交换trigger 一次是500ms

        #endregion
    }


    public void OnPointerMove()
    {
        
        if(fixedapp|| isClock)
        {
            return;
        }
        if(followState <0)//拖拽时发生的效果
        {
            // Moves the slot out of its layout parent for the drag; OnPointerUp puts it back under
            // localParent.
            this.transform.parent = Singleton<ObjectManager>.Instance.UIcenter;
            openguicd = 0.2f;
            #region 鼠标移动
                this.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 0);

            #endregion

            #region 临近孔位交换


         
        Collider2D[] hit = new Collider2D[1];
        BoxCollider2D bc = this.GetComponent<BoxCollider2D>();//获取此选段的碰撞体

       

        Collider2D collision;
        // Only the first overlapping collider is used. With none, hit[0] stays null and nothing
        // changes this frame.
        bc.OverlapCollider(new ContactFilter2D().NoFilter(),hit);

        collision = hit[0];
        // Fixed and clock slots keep their apps, so they are never a swap target.
        if(collision != null && !collision.GetComponent<PositionBase>().fixedapp && !collision.GetComponent<PositionBase>().isClock)
        {
            Debug.Log(collision.gameObject.name);
            //if 碰到被交换的
            if(collision.gameObject == swapped)
            {
                Debug.Log("Swap Back");
                // Touching the displaced slot again returns it to its place and clears swapped,
                // which cancels the pending swap.
                swapped.transform.localPosition = swapped.GetComponent<PositionBase>().originalpos;
                swapped = null;
                return;
            }
            //else 换新的
            if(swapped != null)
            {
                swapped.transform.localPosition = swapped.GetComponent<PositionBase>().originalpos;
            }
            swapped = collision.gameObject;
            Debug.Log(swapped.transform.localPosition);
            swapped.transform.localPosition = originalpos;
            Debug.Log(swapped.transform.localPosition);
        }

        #endregion
        }

    }
    

    public void OnPointerUp(PointerEventData eventData)
    {
        
        if(fixedapp || isClock)
        {
            return;
        }
        this.transform.parent = localParent;
        if(followState >= 0)//1.松手早了 2.一直是0
        {
            // A release before the hold finishes only resets the timer, so no drag or swap
            // happens.
            followState = 0;
            return;
        }
        followState = 0;//归0
        transform.localPosition = originalpos;

        #region 交换位置
        // A swap costs 5 ram; with less than 5 the drag ends, nothing changes and the target goes
        // back to its place.
        if(swapped != null && Singleton<DesktopManager>.Instance.Ram >= 5){

            Singleton<DesktopManager>.Instance.Ram -= 5;

            PositionBase p = swapped.GetComponent<PositionBase>();
            p.transform.localPosition = p.originalpos;
            AppBase swappedApp = p.currentapp;

            // The slots exchange AppBase objects, then each app's position reference is pointed at
            // its new slot.
            p.currentapp = currentapp;
            currentapp = swappedApp;

            currentapp.position = this; //应用交换，数值的绑定也要交换
            p.currentapp.position = p;

            // Empty flags are exchanged too, so dropping an app onto an empty slot moves the app
            // there and leaves the source slot empty.
            bool wasEmpty = empty;
            empty = p.empty;
            p.empty = wasEmpty;

            if(!empty)
            {
                button.image.sprite = currentapp._Icon;
            }
            else
            {
                button.image.sprite = Singleton<ObjectManager>.Instance._Transparent;
            }
            if(!p.empty)
            {
                p.button.image.sprite = p.currentapp._Icon;
            }
            else
            {
                p.button.image.sprite = Singleton<ObjectManager>.Instance._Transparent;
            }
            
        }
        swapped = null;
        #endregion
    }
    #endregion
}
