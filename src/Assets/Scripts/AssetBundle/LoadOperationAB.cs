/*
 * Wraps Unity's async asset and scene requests in IEnumerator objects so callers can yield them
 * inside a coroutine and get a completion callback. Unity calls MoveNext each frame until IsDown
 * reports completion, and the subclass fires its callback at that point.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class LoadOperationBase :  System.Collections.IEnumerator
{
    public abstract bool IsDown();
    public abstract float GetPrograss();

    public object Current
    {
        get
        {
            // Boxes the current progress, from 0 to 1, as the enumerator's value.
            return GetPrograss();
        }
    }

    public virtual bool MoveNext()
    {
        // Returning false ends the enumeration, so a coroutine yielding this resumes on the frame
        // the request is done.
        return !IsDown();
    }

    public virtual void Reset()
    {
        
    }
}

public abstract class LoadAssetOperationBase : LoadOperationBase
{
    public abstract T GetAsset<T>() where T : Object;
}

public partial class LoadAssetOperation : LoadAssetOperationBase
{

    protected AssetBundleRequest m_Request;
    protected LoadFinishCallBack m_CallBack;

    public LoadAssetOperation(AssetBundleRequest Request)
    {
        this.m_Request = Request;
    }

    public LoadAssetOperation( AssetBundleRequest Request, LoadFinishCallBack CallBack)
    {
        this.m_Request = Request;
        this.m_CallBack = CallBack;
    }

    public override float GetPrograss()
    {
        return m_Request.progress;
    }

    /// <summary>
    /// The callback runs on every call that finds the request done; a coroutine yielding this
    /// triggers it once, since MoveNext then returns false and is not called again.
    /// </summary>
    public override bool IsDown()
    {
        if (m_Request.isDone)
        {
            if (m_CallBack != null)
            {
                m_CallBack(m_Request.asset);
            }
            return true;
        }
        return false;
    }
}

public class LoadLevelOperation : LoadOperationBase
{
    protected AsyncOperation m_Request;
    protected System.Action m_CallBack;
	public LoadLevelOperation( string LevelName, LoadSceneMode LoadMode,System.Action CallBack)
    {
        // LoadSceneAsync starts the scene load immediately, before the operation is ever yielded.
        m_Request = SceneManager.LoadSceneAsync(LevelName, LoadMode);
        m_CallBack = CallBack;
    }

    public override float GetPrograss()
    {
        return m_Request.progress;
    }

    public override bool IsDown()
    {
        if (m_Request.isDone)
        {
            if (m_CallBack != null)
            {
                m_CallBack();
            }
            return true;
        }
        return false;
    }
}
