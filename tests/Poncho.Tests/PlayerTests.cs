using Stubs;
using UnityEngine;
using UnityEngine.WiiU;
using Xunit;

// The player's jobs (JOBS.md P1 to P3).
public class PlayerTests
{
    // A level with Poncho standing on the floor at (0,3,0), past the intro's sitting.
    static PlatformerPlayerPlus Standing()
    {
        PlatformerPlayerPlus poncho = Scenes.Play(1, new Vector3(0f, 3f, 0f));
        Host.Run(8f);
        return poncho;
    }

    [Fact]
    public void P1_GamePadPolling()
    {
        Host.Reset();
        Scenes.Make("WiiUInput", Vector3.zero).AddComponent<WiiUInput>();
        Host.Pad(GamePadButton.B, true);
        Host.Pad(GamePadButton.ZL, true);
        Host.Pad(GamePadButton.Left, true);
        Host.Frame();
        Assert.True(WiiUInput.BPressed && WiiUInput.BHeld && WiiUInput.leftTriggerPressed && WiiUInput.leftTriggerHeld);
        Assert.Equal(-1, WiiUInput.dPad);
        Host.Frame();
        Assert.False(WiiUInput.BPressed || WiiUInput.leftTriggerPressed);
        Assert.True(WiiUInput.BHeld);
        Host.Pad(GamePadButton.B, false);
        Host.Pad(GamePadButton.Left, false);
        Host.Pad(GamePadButton.R, true);
        Host.Frame();
        Assert.True(WiiUInput.bReleased && WiiUInput.rightTriggerPressed);
        Assert.Equal(0, WiiUInput.dPad);
        Host.Frame();
        Assert.False(WiiUInput.bReleased);
    }

    [Fact]
    public void P2_Run()
    {
        PlatformerPlayerPlus poncho = Standing();
        Host.Axis("Horizontal", 1f);
        Host.Run(0.5f);
        Assert.True(poncho.theRigidbody.velocity.x < 0f);
        Assert.True(poncho.transform.position.x < -1f);
        Assert.Equal(1f, poncho.anim.GetFloat("Speed"));
        Host.Axis("Horizontal", 0f);
        Host.Hold(GamePadButton.Left, 0.5f);
        Assert.True(poncho.theRigidbody.velocity.x > 0f);
        Assert.Equal(-1f, poncho.transform.localScale.x);
    }

    [Fact]
    public void P2_NoControlInTheLevelsFirstSeconds()
    {
        Scenes.Play(1, new Vector3(0f, 3f, 0f));
        GameManager gm = GameManager.theGameManager;
        gm.nextScene = 2;
        gm.currentGameState = GameManager.gameState.STATE_ENDING_LEVEL;
        Scenes.WaitForLevel(2, 10f);
        PlatformerPlayerPlus poncho = PlatformerPlayerPlus.thePlayer;
        Host.Axis("Horizontal", 1f);
        Host.Run(1f);
        Assert.Equal(0f, poncho.transform.position.x, 2);
        Host.Run(0.5f);
        Assert.True(poncho.transform.position.x < 0f);
    }

    [Fact]
    public void P3_Jump()
    {
        PlatformerPlayerPlus poncho = Standing();
        Host.Press(GamePadButton.B);
        Assert.True(poncho.theRigidbody.velocity.y > 5f);
        float peak = 0f;
        bool leftGround = false;
        for (int i = 0; i < 90; i++)
        {
            Host.Frame();
            peak = System.Math.Max(peak, poncho.transform.position.y);
            leftGround |= !poncho.anim.GetBool("Grounded");
        }
        Assert.True(peak > 3.5f && leftGround);
        Assert.Equal(3f, poncho.transform.position.y, 1);
        Assert.True(poncho.grounded && poncho.anim.GetBool("Grounded"));

        // Held, B keeps lifting Poncho: he rises higher.
        Host.Pad(GamePadButton.B, true);
        float heldPeak = 0f;
        for (int i = 0; i < 90; i++)
        {
            Host.Frame();
            heldPeak = System.Math.Max(heldPeak, poncho.transform.position.y);
        }
        Host.Pad(GamePadButton.B, false);
        Assert.True(heldPeak > peak + 0.2f);
    }

    [Fact]
    public void P3_NoJumpInTheAir()
    {
        PlatformerPlayerPlus poncho = Standing();
        poncho.transform.position = new Vector3(0f, 9f, 0f);
        Host.Run(0.2f);
        Assert.False(poncho.grounded);
        float vy = poncho.theRigidbody.velocity.y;
        Host.Press(GamePadButton.B);
        Assert.True(poncho.theRigidbody.velocity.y < vy);
    }
}
