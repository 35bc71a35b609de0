/*
 * Shows on a RawImage a texture that is fetched by name through RemoteImageManager. The component
 * asks for the image when it is enabled or refreshed, and only if the current texture's name
 * differs from imgName. It withdraws its request when destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class RemoteImage : MonoBehaviour
{
    private RawImage img;
    public string imgName;
    public void Refresh()
    {
        if(img!=null)
        {            
            if (img.texture == null || img.texture.name != imgName)
            {
                // The earlier request is withdrawn before a new one is issued, so the same
                // component is never asked for twice.
                RemoteImageManager.Instance.UnReqRemoteImage(this);
                RemoteImageManager.Instance.ReqRemoteImage(this);
            }
        }
        
    }
    public void Clear()
    {
        if(img!=null)
        {
            img.texture = null;
            imgName=string.Empty;
        }
    }
    public RawImage Image
    {
        get
        {
            return img;
        }
    }
    public void SetNativeSize()
    {
        if(img!=null)
        {
            img.SetNativeSize();
        }
    }
    void Awake()
    {
        TSingleton<ManagerCollect>.Instance.AddManager<TaskManager>("TaskManager");
        img = GetComponent<RawImage>();
    }
    void Start()
    {
        // Unity runs OnEnable before Start, so OnEnable also lowercases the name itself.
        imgName = imgName.ToLower();     
    }
    void OnEnable()
    {
        if(string.IsNullOrEmpty(imgName))
        {
            return;
        }
        
        imgName = imgName.ToLower();
        // The name test compares against the lowercased imgName, so texture names have to be
        // lowercase to match.
        if (img.texture == null || img.texture.name != imgName)
        {
            RemoteImageManager.Instance.ReqRemoteImage(this);
        }
    }
    void OnDestroy()
    {
        RemoteImageManager.Instance.UnReqRemoteImage(this);
    }
}
