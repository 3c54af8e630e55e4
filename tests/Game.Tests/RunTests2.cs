using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class RunTests2
{
    readonly ITestOutputHelper m_Out; System.Text.StringBuilder m_Sb = new System.Text.StringBuilder();
    public RunTests2(ITestOutputHelper lOut)
    {
        m_Out = lOut;
        EngineLoop.Reset();
        EvneDor.FuzzNetStandIn.Reset();
    }

    [Fact]
    public void Explore()
    {
        GameController lGame = RunTests.Game();
        RunTests.Play();
        var sw = new System.IO.StringWriter();
        var old = Console.Out; Console.SetOut(sw);
        try {
        for (int i = 0; i < 120; i++)
        {
            EngineLoop.Step(10);
            PlayerController p = PlayerController.Instance;
            m_Sb.AppendLine(i*10 + " " + lGame.state + " " + p.PlayerState + " lane " + p.CurrentLanePosition + " model " + p.ModelTransform.position + " row " + GeneratedTrackManager.Instance.RowCurrentIndex + " top " + ZenveVio.UI.UIManager.Instance.TopPanel);
        }
        } finally { Console.SetOut(old); }
        System.IO.File.WriteAllText("/tmp/run2/log.txt", sw.ToString()); System.IO.File.WriteAllText("/tmp/run2/out.txt", m_Sb.ToString());
    }
}
