/*
 * Receives SDK initialization callbacks and only logs success or failure.
 */
using UnityEngine;
using AnyThinkAds.Api;

public class SDKResult: ATSDKInitListener{

    public void initFail(string message){
        Debug.Log("初始化失败！");
    }

    public void initSuccess(){
        Debug.Log("初始化成功！");
    }

}
