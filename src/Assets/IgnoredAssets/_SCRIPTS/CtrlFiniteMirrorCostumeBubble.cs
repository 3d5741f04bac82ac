/*
 * A finite action that shows a thinking bubble on the player, comparing the player's costume with
 * an ant look. It picks one image per body part based on which costume items are worn. It then
 * adds an equal or unequal image depending on whether every part is complete. The layered bubble
 * goes to the player's Speaker for duration seconds, and the action finishes once the speaker no
 * longer has that bubble to show.
 */
using System.Collections.Generic;
using UnityEngine;

public class CtrlFiniteMirrorCostumeBubble : CtrlFinite {
    private Speaker speaker;
    private CharacterCostume costume;
    private int bubbleID;
    private bool costumeComplete;
    private float duration = 3.0f;
    
    private Bubble mirrorBubble = new Bubble();
    private List<string> contentImages = new List<string>();

    public void Start() {
        // The costume and speaker are taken from the player object once, so they must exist when
        // Start runs.
        costume = Manager.player.GetComponent<CharacterCostume>();
        speaker = Manager.player.GetComponent<Speaker>();
    }

    public override void started() {
        contentImages = new List<string>();
        // This flag starts true and each branch for a missing item clears it, so it stays true
        // only when all four items are worn.
        costumeComplete = true;

        if (speaker != null) {
            // add ant
            contentImages.Add("Antlike_ant_T");
            // add buttox
            if (costume.wearsPart("blackwool")) {
                contentImages.Add("Antlike_but_ready_T");
            } else {
                contentImages.Add("Antlike_but_normal_T");
                costumeComplete = false;
            }
            // add belly
            if (costume.wearsPart("blacktexture")) {
                contentImages.Add("Antlike_belly_ready_T");
            } else {
                contentImages.Add("Antlike_belly_normal_T");
                costumeComplete = false;
            }
            // add red face
            if (costume.wearsPart("pilotgoggles") && costume.wearsPart("fakefilter")) {
                contentImages.Add("Antlike_head_ready_T");
            } else if (costume.wearsPart("pilotgoggles")) {
                contentImages.Add("Antlike_head_goggles_T");
                costumeComplete = false;
            } else if (costume.wearsPart("fakefilter")) {
                contentImages.Add("Antlike_head_filter_T");
                costumeComplete = false;
            } else {
                contentImages.Add("Antlike_head_normal_T");
                costumeComplete = false;
            }
            // add equal
            if (costumeComplete) {
                contentImages.Add("Antlike_equal_T");
            } else {
                contentImages.Add("Antlike_unequal_T");
            }

            mirrorBubble = new Bubble("SB_Thinking", contentImages.ToArray(), 0);
            // In this branch the list always holds five images (ant, buttocks, belly, head and the
            // equal sign), and each becomes one layer.
            mirrorBubble.imageLayerCount = contentImages.Count;

            bubbleID = speaker.say(mirrorBubble, duration);
        } else {
            Manager.logger.error("say not possible: no speaker attached!", this);
            finish();
        }

        if (duration <= 0) {
            finish();
        }
    }

    public override void ticked() {
        if (!speaker.hasBubbleToDisplay(bubbleID)) {
            finish();
        }
    }
}
