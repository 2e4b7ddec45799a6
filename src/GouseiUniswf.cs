/*
 * Drives an animated movie-clip sequence. Init fills two ten-entry name lists, registers handlers
 * on rootMc for named clip events, and draws the large texture into two illustration clips.
 * SetLargeImage must run before Init, because Init draws largeTex immediately. SetIcons and
 * SetElemental must run before the per-item frame scripts fire. When the "thumb" event arrives,
 * one frame script per item is attached to the sozai clip, and each script draws that item's icon
 * and frame as the timeline reaches its label. num_of_items chooses the labelled frames on which
 * the group, light and line clips stop.
 */
using UnityEngine;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using Game.Scene.Common;

public class GouseiUniswf : MonoBehaviour {
    /// <summary>
    /// Root clip that dispatches every event handled here; it must be assigned before Init.
    /// </summary>
    public MovieClip rootMc;

    Texture largeTex;
    List<Texture> iconTexList;
    List<Texture> elementalTexList;

    /// <summary>
    /// Item count used three ways: unpadded in the group label ("m" + count), two-digit padded in
    /// the light and line labels, and as the upper bound of the tNN labels handler serves, which
    /// must stay within 1 to 10.
    /// </summary>
    public int num_of_items;

    /// <summary>
    /// Parallel lists: for frame label tNN, handler reads entry NN minus 1.
    /// </summary>
    List<object> thubmFiles = new List<object>();
    List<object> frameFiles = new List<object>();

    bool eventFlg = true;

    // Use this for initialization
    public void Init () {
        // Each Init call appends ten more entries, so positions 0 to 9 keep the same values
        // handler reads.
        thubmFiles.Add("Ыthum_01");  frameFiles.Add("Ыthum_fire");
        thubmFiles.Add("Ыthum_02");  frameFiles.Add("Ыthum_water");
        thubmFiles.Add("Ыthum_03");  frameFiles.Add("Ыthum_water");
        thubmFiles.Add("Ыthum_04");  frameFiles.Add("Ыthum_wind");
        thubmFiles.Add("Ыthum_05");  frameFiles.Add("Ыthum_wind");
        thubmFiles.Add("Ыthum_06");  frameFiles.Add("Ыthum_fire");
        thubmFiles.Add("Ыthum_07");  frameFiles.Add("Ыthum_fire");
        thubmFiles.Add("Ыthum_08");  frameFiles.Add("Ыthum_fire");
        thubmFiles.Add("Ыthum_09");  frameFiles.Add("Ыthum_fire");
        thubmFiles.Add("Ыthum_10");  frameFiles.Add("Ыthum_wind");

        // Only registration happens here; the handlers run later, when the clip dispatches these
        // named events.
        rootMc.addEventListener("thumb", thumbFnc);

        rootMc.addEventListener("material_light",   material_lightFnc);
        rootMc.addEventListener("material_line",    material_lineFnc);

        rootMc.addEventListener("SEcallback_1",    SEcallbackFnc1);
        rootMc.addEventListener("SEcallback_2",    SEcallbackFnc2);
        rootMc.addEventListener("SEcallback_3",    SEcallbackFnc3);

        // The full 0 to 1 UV range of largeTex is stretched over a 1000 by 948 rectangle, and the
        // same drawing is repeated into the blur clip below.
        var illust_base = rootMc.getChildByName("illust_base") as MovieClip;
        var illust_img = illust_base.getChildByName("illust_img") as MovieClip;
        illust_img.graphics.drawRectUV(largeTex, new Rect(0.0f,0.0f,1.0f,1.0f), new Rect(0.0f,0.0f,1000,948));

        var illust_blur = rootMc.getChildByName("illust_blur") as MovieClip;
        illust_img = illust_blur.getChildByName("illust_img") as MovieClip;
        illust_img.graphics.drawRectUV(largeTex, new Rect(0.0f, 0.0f, 1.0f, 1.0f), new Rect(0.0f, 0.0f, 1000, 948));
    }

    /// <summary>
    /// Each sound callback creates a new CriAtomSourceCreator and passes it one cue name; nothing
    /// is kept between calls.
    /// </summary>
    void SEcallbackFnc1(CEvent e) {
        CriAtomSourceCreator creator = new CriAtomSourceCreator();
        creator.CreateSE("SE_010041");
    }
    void SEcallbackFnc2(CEvent e) {
        CriAtomSourceCreator creator = new CriAtomSourceCreator();
        creator.CreateJINGLE("JIN_POWERUP_START", false, false);
    }
    void SEcallbackFnc3(CEvent e) {
        CriAtomSourceCreator creator = new CriAtomSourceCreator();
        creator.CreateSE("SE_010054");
    }

    /// <summary>
    /// Must be called before Init, which draws this texture straight away.
    /// </summary>
    public void SetLargeImage(Texture tex) {
        largeTex = tex;
    }

    /// <summary>
    /// Read by handler at index NN minus 1 for label tNN, so icons must be set before those frame
    /// scripts fire.
    /// </summary>
    public void SetIcons(List<Texture> texList) {
        iconTexList = texList;
    }
    public void SetElemental(List<Texture> texList)
    {
        elementalTexList = texList;
    }

    /// <summary>
    /// Stops the group on "m" plus the raw count (3 gives "m3"), then attaches handler to the
    /// labels t01 through tNN of the sozai clip. A count of zero stops on "m0" and attaches no
    /// scripts.
    /// </summary>
    void thumbFnc(CEvent e) {
        var currentTarget = e.currentTarget as MovieClip;
        var mater_thumb_grp = currentTarget.getChildByName("material_thumb_grp") as MovieClip;

        mater_thumb_grp.gotoAndStop("m" + num_of_items);
        var sozai = mater_thumb_grp.getChildByName("sozai") as MovieClip;

        for (int i = 1; i <= num_of_items; i++) { 
            // Prefixing "0" and keeping the last two characters pads to two digits: 3 becomes "03"
            // and stays "03", 12 becomes "012" and then "12". A count of 100 would give "0100" and
            // then "00".
            var fff = "0" + i;
            fff = fff.Substring(fff.Length - 2, 2);

            sozai.addFrameScript("t" + fff, handler);
        }
    }

    void material_lightFnc(CEvent e)
    {
        var currentTarget = e.currentTarget as MovieClip;
        var material_light = currentTarget.getChildByName("material_light") as MovieClip;

        // Same two-digit padding as thumbFnc, so 7 items stops on "m_light07".
        var fff = "0" + num_of_items;
        fff = fff.Substring(fff.Length - 2, 2);

        material_light.gotoAndStop("m_light" + fff);
    }
    void material_lineFnc(CEvent e)
    {
        var currentTarget = e.currentTarget as MovieClip;
        var material_line = currentTarget.getChildByName("material_line") as MovieClip;

        var fff = "0" + num_of_items;
        fff = fff.Substring(fff.Length - 2, 2);

        material_line.gotoAndStop("m_line" + fff);
    }


    /// <summary>
    /// Runs when the sozai timeline reaches a tNN label. Dropping the first character gives the
    /// item number: "t03" becomes "03", which maps to child "gousei_sozai03" and list index 2.
    /// </summary>
    void handler(CEvent e)
    {
        var currentTarget = e.currentTarget as MovieClip;
        var mCurrentLabel = currentTarget.currentLabel;

        var strNumber = mCurrentLabel.Substring(1, mCurrentLabel.Length - 1);

        var gousei_sozai = currentTarget.getChildByName("gousei_sozai" + strNumber) as MovieClip;
        var thumb_img_base = gousei_sozai.getChildByName("thumb_img_base") as MovieClip;
        var thumb_img = thumb_img_base.getChildByName("thumb_img") as MovieClip;
        var thumb_frame = thumb_img_base.getChildByName("thumb_frame") as MovieClip;

        // These lookups run before the icon-count check, so the label number must lie between 1
        // and 10 to fit the lists Init fills.
        string thumbFile = thubmFiles[int.Parse(strNumber) - 1].ToString();
        string frameFile = frameFiles[int.Parse(strNumber) - 1].ToString();

        int num = int.Parse(strNumber) - 1;
        // An item with no loaded icon is left undrawn instead of being indexed past the end of the
        // list.
        if(num >= iconTexList.Count) {
            return;
        }
        thumb_img.graphics.drawRectUV(iconTexList[num], new Rect(0.0f, 0.0f, 1.0f, 1.0f), new Rect(0.0f, 0.0f, 159, 159));
        // An empty elemental list skips the frame drawing; a non-empty one must cover every index
        // that passed the icon check.
        if (elementalTexList.Count > 0) {
            thumb_frame.graphics.drawRectUV(elementalTexList[num], new Rect(0.0f, 0.0f, 1.0f, 1.0f), new Rect(0.0f, 0.0f, 171, 164));
        }
    }
}
