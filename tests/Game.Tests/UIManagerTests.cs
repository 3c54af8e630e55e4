using Game.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenveVio.UI;

public class UIManagerTests
{
    readonly UIManager m_Manager;
    readonly LevelStartScreen m_StartScreen;
    readonly RectTransform m_Banner;

    public UIManagerTests()
    {
        EngineLoop.Reset();
        GameObject lRoot = new GameObject("Game_UI");
        lRoot.AddComponent<Canvas>();
        lRoot.AddComponent<RectTransform>();
        m_Manager = lRoot.AddComponent<UIManager>();

        m_StartScreen = lRoot.Child<LevelStartScreen>("LevelStartScreen");
        m_StartScreen.gameObject.AddComponent<Canvas>();
        m_Banner = m_StartScreen.gameObject.Child<RectTransform>("Banner");
        m_StartScreen.Set("m_NameBannerTween", m_Banner.gameObject.AddComponent<EasyTween>());

        TextAlertPopup lAlert = lRoot.Child<TextAlertPopup>("TextAlertPopup");
        lAlert.Set("m_PopupText", lAlert.gameObject.AddComponent<Text>());

        m_StartScreen.gameObject.SetActive(false);
        lAlert.gameObject.SetActive(false);
    }

    [Fact]
    public void PushAndPop_ShowPanelsInStackOrder()
    {
        LevelStartScreen lScreen = m_Manager.Push<LevelStartScreen>();

        Assert.Same(m_StartScreen, lScreen);
        Assert.True(lScreen.gameObject.activeSelf);
        // OnShow places the banner where OnPushedToStack worked it out: one screen width left.
        Assert.Equal(new Vector2(-Screen.width, 170f), m_Banner.anchoredPosition);

        bool lCalledBack = false;
        m_Manager.Push<TextAlertPopup>().InitialSetup("Hello", () => lCalledBack = m_Manager.TopPanel == lScreen);
        Assert.IsType<TextAlertPopup>(m_Manager.TopPanel);

        ((TextAlertPopup)m_Manager.TopPanel).ButtonEvent_OkButton();
        Assert.True(lCalledBack);

        m_Manager.ClearStack();
        Assert.Null(m_Manager.TopPanel);
        Assert.False(lScreen.gameObject.activeSelf);
    }
}
