/*
 * Captures rendered pixels into PNG bytes with Unity's texture APIs. CaptureByRect is a coroutine:
 * after the frame finishes it copies a screen rectangle into a texture and shrinks it to a size
 * chosen by type when the capture is larger. It then encodes the texture as PNG, writes the file
 * when a path is given, shows the texture on a UITexture and hands the bytes to the callback.
 * CaptureByCamera does the same copy through a RenderTexture that a given camera draws into, and
 * CaptureByUnity leaves the whole job to Application.CaptureScreenshot.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

using Sdk;

public class ScreenCapture
{
    private const string TAG = "ScreenCapture ";
    private const string dirName_ScreenCapture = "ScreenCapture";

    public static string GetScreenCaptureSavePath()
    {
        // The folder name is appended directly to GameSet.resFullPath, and the result ends with
        // "/" so callers can add a file name.
        return GameSet.resFullPath + dirName_ScreenCapture + "/";
    }

    /// <summary>
    /// 用 unity 截取屏幕图片
    /// </summary>
    public static void CaptureByUnity(string saveFilePathName)
    {
        Application.CaptureScreenshot(saveFilePathName);
    }

    /// <summary>
    /// 截取某区域的屏幕图片
    /// </summary>
    /// <param name="callBack">截取成功后，要调用的委托</param>
    /// <param name="type"> 0是1200，720 or 1是640*640 or 2是384*680 or 3是800*594 or 4是1136*640 or 5是原始大小 or 其他是367*367 </param>
    /// <param name="saveFilePathName">文件保存路径</param>
    /// <param name="mipmap">是否生成 mipmap</param>
    public static IEnumerator CaptureByRect(UITexture uiTex, Rect mRect, Callback<byte[]> callBack, int type, string saveFilePathName = null, bool mipmap = false)
    {
        int w_Src = (int)mRect.width;
        int h_Src = (int)mRect.height;
        
        CPrint.printString("ScreenCapture mRect.x=" + mRect.x + ",y=" + mRect.y + ",w=" + w_Src + ",h=" + h_Src + 
            ",saveFilePathName=" + saveFilePathName);

        // This must run as a coroutine: waiting for the end of the frame lets ReadPixels read the
        // finished frame.
        yield return new WaitForEndOfFrame();

        Texture2D mTexture = new Texture2D(w_Src, h_Src, TextureFormat.ARGB32, mipmap);
        // ReadPixels copies mRect from the current render target into the texture's lower-left
        // corner; Apply uploads those pixels before they are scaled or encoded.
        mTexture.ReadPixels(mRect, 0, 0); mTexture.Apply();

        int w_Scale = 0;
        int h_Scale = 0;
        if (type == 0)
        {
            w_Scale = 1200;
            h_Scale = 720;
        }
        else if (type == 1)
        {
            w_Scale = 640;
            h_Scale = 640;
        }
        else if (type == 2)
        {
            w_Scale = 384;
            h_Scale = 680;
        }
        else if (type == 3)
        {
            w_Scale = 800;
            h_Scale = 594;
        }
        else if (type == 4)
        {
            w_Scale = 1136;
            h_Scale = 640;
        }
        else if (type == 5)
        {
            w_Scale = w_Src;
            h_Scale = h_Src;
        }
        else
        {
            w_Scale = 367;
            h_Scale = 367;
        }
        
        // Scaling happens only when the capture exceeds the target in either dimension, and it
        // then forces the exact target size without keeping the aspect ratio; a 1280×720 capture
        // with type 0 becomes 1200×720, while 1000×600 stays as is. Type 5 never scales.
        if(w_Src > w_Scale || h_Src > h_Scale)
        {
            mTexture = ScaleTexture(mTexture, w_Scale, h_Scale);
        }

        byte[] bytes = mTexture.EncodeToPNG();
        if (!string.IsNullOrEmpty(saveFilePathName))
        {
            Tools.EnsureFolders(saveFilePathName);
            File.WriteAllBytes(saveFilePathName, bytes);
        }

        // The on-screen texture and the callback bytes both come from the possibly scaled texture.
        uiTex.mainTexture = mTexture;
        
        if(null != callBack)
        {
            callBack(bytes);
        }
    }
    
    IEnumerator CaptureByCamera(Camera mCamera, Rect mRect, string saveFilePathName)
    {
        yield return new WaitForEndOfFrame();

        //创建一个和截取区域一样大小的空的图片  
        RenderTexture mRender = new RenderTexture((int)mRect.width, (int)mRect.height, 0);
        //将图片信息写入这个空图片  
        mCamera.targetTexture = mRender;
        // Drawing into mRender and making it the active target is what lets ReadPixels read the
        // camera's image; both settings are cleared afterwards and the RenderTexture is destroyed.
        mCamera.Render();
        RenderTexture.active = mRender;
        Texture2D mTexture = new Texture2D((int)mRect.width, (int)mRect.height, TextureFormat.RGB24, false);
        mTexture.ReadPixels(mRect, 0, 0);
        mTexture.Apply();
        mCamera.targetTexture = null;
        RenderTexture.active = null;
        UnityEngine.Object.Destroy(mRender);
        
        //保存图片  
        byte[] bytes = mTexture.EncodeToPNG();
        // Unlike CaptureByRect, this method writes the file on every call, so saveFilePathName
        // must be given.
        Tools.EnsureFolders(saveFilePathName);
        File.WriteAllBytes(saveFilePathName, bytes);
    }
    
    /// <summary>  
    /// 缩放图片  
    /// </summary>  
    private static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, false);
        // Sampling uses normalized coordinates: target column j reads the source at j /
        // targetWidth, so in a 1200-wide result column 600 samples the source's horizontal
        // midpoint, blended bilinearly.
        float incX = (1.0f / (float)targetWidth);
        float incY = (1.0f / (float)targetHeight);

        for (int i = 0; i < result.height; ++i)
        {
            for (int j = 0; j < result.width; ++j)
            {
                Color newColor = source.GetPixelBilinear(j * incX, i * incY);
                result.SetPixel(j, i, newColor);
            }
        }
        result.Apply();
        return result;
    }
}
