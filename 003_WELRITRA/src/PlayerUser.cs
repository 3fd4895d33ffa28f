/*
 * Runs per-frame logic for the local player. It respawns the player after a fall below a set
 * height, handles dancing on a dance floor along with the matching music, applies hunger, thirst
 * and fatigue slowdowns, and decides whether movement input is allowed. PlayPianoMusic switches
 * between piano music and the default music.
 */
using Photon.Pun;
using UnityEngine;

public class PlayerUser : CharacterBase
{
    public PlayerScript playerScript;

    //loops thru every frame for 'user' player characters. 'user' meaning this device's user. Other player characters will not use this.
    void Update()
    {
        // When isOtherPlayer is set, every step is skipped, including the movement flag at the
        // end.
        if (c.isOtherPlayer)
        {
            return;
        }

        // In the game scene, a drop below y -0.9 respawns the player on the current island unless
        // they are riding the boat or interacting. In the boathouse, a drop below -1.5 teleports
        // the player to one unit above the visual boat.
        if (Scenes.isGameScene && transform.position.y < -0.9f && c.isOnLand && !PlayerBoat.instance.isRidingBoat && !c.isInteracting)
        {
            playerScript.Respawn(Game.current.currentIsland);
        }
        else if (Scenes.isBoathouseScene && transform.position.y < -1.5f && Boathouse.instance.respawnPlayerIfFallIntoWater)
        {
            playerScript.Teleport(Boathouse.instance.visualBoatEntity.position + new Vector3(0, 1, 0));
        }

        if (Scenes.isGameScene || Scenes.isLobby || Scenes.isBuildingManagerScene)
        {
            c.chatBubble.manualUpdate();

            //Dancing starts here
            c.isDancing = false;
            // isDancing is cleared every frame and set again only while Shift is held on a dance
            // floor with hunger above zero, so releasing Shift stops the dance on the next frame.
            if (c.isOnDanceFloor > 0 && c.hunger > 0)
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    c.isDancing = true;
                    c.dancer.PlayDanceAnimation();
                }
            }
            if (!c.isDancing)
            {
                c.animator.SetBool("isDancing1", false);
                c.animator.SetBool("isDancing2", false);
                c.dancer.StopDanceAnimation();
                // The dancing music is replaced only when it is the track playing, so other music
                // is left alone.
                if (MusicPlayer.instance.getCurrentBGMindex() == (int)MusicPlayer.BGM.Dancing)
                {
                    if (Scenes.isLobby)
                    {
                        MusicPlayer.instance.PlayMusic((int)MusicPlayer.BGM.Menu);
                    }
                    else if (Scenes.isGameScene)
                    {
                        Toolbox.instance.playDefaultMusic();
                    }
                }
            }
            else
            {
                if (Scenes.isLobby || Scenes.isGameScene)
                {
                    if (MusicPlayer.instance.getCurrentBGMindex() != (int)MusicPlayer.BGM.Dancing)
                    {
                        MusicPlayer.instance.PlayMusic((int)MusicPlayer.BGM.Dancing);
                    }
                }
            }

            float newSpeedMult = c.speedMult;

            // Slowdowns apply only while fatigued. At hunger or thirst of 1 or below, speed is
            // scaled by 0.45; below 10, by 0.6; otherwise by 0.8, with half weight on animator
            // layer 1. For example, speedMult 1, hunger 5, and deck and jetpack multipliers of 1
            // give 0.6.
            if ((c.hunger <= 1f || c.thirst <= 1f) && c.isFatigued)
            {
                c.animator.SetLayerWeight(1, 1);
                newSpeedMult *= 0.45f;
            }
            else if ((c.hunger < 10f || c.thirst < 10f) && c.isFatigued)
            {
                c.animator.SetLayerWeight(1, 1);
                newSpeedMult *= 0.6f;
            }
            else
            {
                if (c.isFatigued)
                {
                    c.animator.SetLayerWeight(1, 0.5f);
                    newSpeedMult *= 0.8f;
                }
                else
                {
                    c.animator.SetLayerWeight(1, 0);
                }
            }

            newSpeedMult *= c.deckSpeedMult;

            newSpeedMult *= playerScript.jetpack.currentJetpackMoveSpeedMultiplier;


            // One value drives the move speed, the animation speed and the AI control speed
            // together.
            c.thirdPersonCharacter.m_MoveSpeedMultiplier = c.thirdPersonCharacter.m_AnimSpeedMultiplier = c.aiCharacterControl.speedMult = newSpeedMult;
            if (c.isInteracting)
            {
                c.animator.SetLayerWeight(1, 0);
            }
        }

        // Runs in every scene. Movement is blocked while dancing, while on a ladder, or when
        // Toolbox exists and disallows input keys.
        c.thirdPersonUserControl.canMove = !c.isDancing && (Toolbox.instance == null || Toolbox.instance.allowInputKeys) && !playerScript.character.thirdPersonCharacter.isOnLadder;
    }

    public void PlayPianoMusic(bool pianoMusic)
    {
        if (pianoMusic)
        {
            if (MusicPlayer.instance.getCurrentBGMindex() != (int)MusicPlayer.BGM.PianoMusic)
            {
                MusicPlayer.instance.PlayMusic((int)MusicPlayer.BGM.PianoMusic);
            }
        }
        else
        {
            Toolbox.instance.playDefaultMusic();
        }
    }
}
