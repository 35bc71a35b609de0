/*
 * Shows an image file in a scrollable album panel sized to its aspect ratio, and, when the confirm
 * button is pressed, captures a square area of the screen into a texture applied to a 3D object.
 * LoadTexture starts LoadAsset, which switches to the album panel, loads the file through WWW,
 * shows it in preImage and calls ImageRead to size the grid cell and content and pick the scroll
 * axes. The confirm button, wired in Start, starts getScreenTexture, which captures the frame,
 * switches to the MakeGIF panel and puts the capture on adjustmentObject's material. Update
 * watches the content's zoom scale and restores the scroll axes chosen by ImageRead, which it
 * reads back through isHor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScreenShoot : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so if several components exist the last one to wake is the one exposed.
    /// </summary>
    public static ScreenShoot instance;
    Transform albumPanel;
    Transform makeGIFPanel;
    string photoFileName;
    public Transform adjustmentObject;
    Texture2D texture;
    Texture2D shotTexture;
    string assetsName;
    string lastImageName;
    /// <summary>
    /// Kept between loads so the previous request can be disposed before a new one is created.
    /// </summary>
    WWW www;
    /// <summary>
    /// 相册图片
    /// </summary>
    public RawImage preImage;
    ScrollRect scroll;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        print("屏幕宽度为！！！！！！！！" + Screen.width);
        // Start must run before Update and LoadAsset, since the panels, scroll view and content
        // they use are only looked up here, relative to this object's transform.
        confirmBtn = transform.FindChild("AlbumPanel/ConfirmBtn").GetComponent<Button>();
        confirmBtn.onClick.AddListener(StartGetScreen);
        scroll = transform.FindChild("AlbumPanel/Scroll View").GetComponent<ScrollRect>();
        albumPanel = transform.FindChild("AlbumPanel");
        makeGIFPanel = transform.FindChild("MakeGIF");
        content = transform.FindChild("AlbumPanel/Scroll View/Viewport/Content");

    }
    /// <summary>
    /// Set by ImageRead to true for wide images and false for tall ones; square images leave the
    /// previous value in place.
    /// </summary>
    bool isHor;
    void Update()
    {
        // A zoom-out on either axis (for example a scale of 0.8) is snapped back to 1, and the
        // single scroll axis that suits the current image is restored.
        if (content.transform.localScale.x < 1 || content.transform.localScale.y < 1)
        {
            content.transform.localScale = new Vector3(1, 1, 1);
            if (isHor)
            {
                scroll.horizontal = true;
                scroll.vertical = false;
            }
            else
            {
                scroll.horizontal = false;
                scroll.vertical = true;
            }

        }
        else if (content.transform.localScale.x > 1 || content.transform.localScale.y > 1)
        {
            scroll.horizontal = true;
            scroll.vertical = true;
        }
    }
    Button confirmBtn;
    public void StartGetScreen()
    {
        // Runs as a coroutine because the capture has to wait until the frame has finished
        // rendering.
        StartCoroutine(getScreenTexture());
    }
    //加载图片
    public void LoadTexture( string path)
    {
        StartCoroutine(LoadAsset(path));
    }
    Transform content;
    public IEnumerator LoadAsset(string path)
    {
        //相册显示相关plane
        albumPanel.gameObject.SetActive(true);
        makeGIFPanel.gameObject.SetActive(false);
        print("接收到的路径为：******" + path);
        //释放上一次的加载
        if (www != null)
        {
            www.Dispose();
        }
        www = new WWW("file://" + path);
        //图片转Texture2D
        print("还没有接收到WWW******");
        // Suspends until the request completes; the texture is read only after this.
        yield return www;
        print("接受到了WWW******");
        texture = www.texture;
        Texture2D tex = www.texture;
        preImage.texture = tex;
        // SetNativeSize makes the RawImage match the texture's pixel size, after which ImageRead
        // sets the grid and content sizes from the aspect ratio.
        preImage.SetNativeSize();//设置图片为原大小
        //改变图片显示
        ImageRead(texture);
        print("图片读取完成******");
        print("当前路径为******               " + path);
        yield return null;
    }
    public IEnumerator getScreenTexture()
    {
        print("进入保存图片方法！！！！！！！！");
        // ReadPixels copies from the current render target, so waiting for the end of the frame
        // captures the fully drawn frame.
        yield return new WaitForEndOfFrame();
        // The texture is square with side equal to screen width. Only widths 1080 and 750 have a
        // capture area; at other widths nothing is read before Apply.
        // The previous capture's texture is destroyed.
        if (shotTexture != null)
        {
            Destroy(shotTexture);
        }
        // For a 1080-wide screen this gives a 1080 by 1080 texture; t and shotTexture refer to the
        // same object, so the next capture can destroy it.
        Texture2D t = shotTexture = new Texture2D(Screen.width, Screen.width, TextureFormat.RGB24, false);
        if (Screen.width == 1080)
        {
            t.ReadPixels(new Rect(0, 642, 1080, 1080), 0, 0, false);
        }
        else if (Screen.width == 750)
        {
            t.ReadPixels(new Rect(0, 443, 750, 750), 0, 0, false);
        }
        // Apply uploads the read pixels to the GPU; until then the material would not show them.
        t.Apply();
        Text cameraBtnText = transform.FindChild("MakeGIF/CameraBtn/Text").gameObject.GetComponent<Text>();
        cameraBtnText.text = "单击预览";
        makeGIFPanel.gameObject.SetActive(true);
        albumPanel.gameObject.SetActive(false);
        adjustmentObject.gameObject.SetActive(true);
        // The capture is assigned through renderer.material, so this object gets its own material
        // instance rather than changing the shared one.
        MatTexture2D(adjustmentObject.gameObject, t);
        Debug.Log("载入图片成功******");
        yield return null;
    }
    /// <summary>
    /// Writes _Metallic = 0.6 to the renderer's shared material, so every renderer using that
    /// material changes too.
    /// </summary>
    public void AdjustmentObjcetMetalValue(GameObject obj)
    {
        if (obj.GetComponent<Renderer>().material != null)
        {
            obj.GetComponent<Renderer>().sharedMaterial.SetFloat("_Metallic", 0.6f);
        }
        else
        {
            return;
        }
    }
    public void MatTexture2D(GameObject obj, Texture2D texture)
    {
        obj.GetComponent<Renderer>().material.mainTexture = texture;
    }
    /// <summary>
    /// Picks a layout by aspect ratio: tall images get a 750-wide cell with a scaled height, wide
    /// images a fixed 1310 by 750 cell, and square images a 750 by 750 cell.
    /// </summary>
    public void ImageRead(Texture2D texture)
    {
        GridLayoutGroup contentGrid = transform.FindChild("AlbumPanel/Scroll View/Viewport/Content").GetComponent<GridLayoutGroup>();
        RectTransform preRect = preImage.gameObject.GetComponent<RectTransform>();
        RectTransform contentRect = contentGrid.GetComponent<RectTransform>();
       
        if (texture.width < texture.height)
        {
            scroll.horizontal = false;
            scroll.vertical = true;
            isHor = false;
            // For a 1000 by 2000 texture the ratio is 2.0, giving a 750 by 1500 cell inside 750 by
            // 1310 content, and vertical scrolling covers the overflow.
            float wAndH = (float)texture.height / texture.width;
            print("宽比高小的情况下******      " + wAndH);
            contentGrid.cellSize = new Vector2(750, 750 * wAndH);
            contentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 750);
            contentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 1310);
            
        }
        else if (texture.width > texture.height)
        {
            scroll.horizontal = true;
            scroll.vertical = false;
            isHor = true;
            float hAndW = (float)texture.width / texture.height;
            print("高比宽小的情况下******      " + hAndW);
            // The cell is 1310 by 750 whatever the ratio, so 2000 by 1000 and 3000 by 1000 images
            // lay out the same.
            contentGrid.cellSize = new Vector2(1310, 750);
            contentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1310);
            contentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 750);
            
        }
        else if (texture.width == texture.height)
        {
            // A square image fills the 750 by 750 content exactly, so both scroll axes are turned
            // off.
            scroll.horizontal = false;
            scroll.vertical = false;
            print("高宽相等的情况下******      ");
            contentGrid.cellSize = new Vector2(750, 750);
            contentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 750);
            contentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 750);
        }
      
    }





}
