/*
 * Collects resource names through Push and hands the whole list to ResourceManager.Instance as one
 * batch request, either waiting for the result or asynchronously. Nothing shown clears the list,
 * so each later request also includes every earlier name.
 */
using System.Collections.Generic;
using System;

public class BatchResourceRequestWrap {
    private List<string> resourceNameList;

    public BatchResourceRequestWrap()
    {
        this.resourceNameList = new List<string>();
    }

    public void Push(string resName)
    {
        this.resourceNameList.Add(resName);
    }

    public bool RequestResource()
    {
        return ResourceManager.Instance.RequestBatchResource(this.resourceNameList);
    }

    public void RequestResourceAsync(Action<int> callback, Action<float> progressHandler = null)
    {
        ResourceManager.Instance.RequeseBatchReourceAsync(this.resourceNameList, callback, progressHandler);
    }
}
