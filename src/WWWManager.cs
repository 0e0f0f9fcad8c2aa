using UnityEngine;
using System;
using System.Collections;

public class WWWManager : BaseSingleton<WWWManager>
{
    public bool bLoad_ = false;
    public int OnOffLink_ = 0;
    // 다른 게임 링크를 켤지 묻는 서버 주소 (설정)
    public string OnOffURL_ = "http://203.0.113.10:20180/ShadowHunter/ShowOnOff/ShowOnOff.php";

    /// <summary>
    /// Any request error or non-integer reply leaves OnOffLink_ at 0 (link off). The callback runs
    /// in both cases.
    /// </summary>
    public IEnumerator SelectLinkOtherGame(Action callback)
    {
        // 게임 오픈 팝업이 열려진 상태입니다.
        bLoad_ = true;

        Debug.Log("public IEnumerator SelectLinkOtherGame()");
        // URL 페이지에서 요청을 유니티에서 보내기 위한 폼에 해당하는 데이터 입니다.
        WWWForm form = new WWWForm();
        // 파싱 할 정보를 정의 합니다.
        form.AddField("checkonoff", "on");
        // 아래 URL 페이지(PHP)로 정보를 요청합니다.
        WWW www = new WWW(OnOffURL_, form);

        yield return www;	// 데이터를 받을 때까지 잠깐 여기서 멈춰있습니다.

        try
        {
            Debug.Log(www.text);
            OnOffLink_ = Convert.ToInt32(www.text);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            OnOffLink_ = 0;
        }
        // bLoad_ is not reset here.
        www.Dispose();

        if (callback != null)
            callback();
    }
}
