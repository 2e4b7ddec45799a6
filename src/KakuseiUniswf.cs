/*
 * Plays a movie-clip sequence with per-item thumbnails. Init records ten thumbnail and frame
 * names, registers handlers on rootMc for named events, and draws largeTex into the base and blur
 * illustration clips. The three setters must run first: largeTex is drawn during Init, and the
 * texture lists are read whenever a frame script fires. The "thumb" event attaches handler to one
 * labelled frame per item, and handler draws that item's icon and elemental frame. The light and
 * line events stop their clips on labels built from num_of_items.
 */
using UnityEngine;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using Game.Scene.Common;

public class KakuseiUniswf : MonoBehaviour
{
    /// <summary>
    /// Event source for every handler; Init reads and subscribes to it, so it must be set first.
    /// </summary>
    public MovieClip rootMc;

    Texture largeTex;
    List<Texture> iconTexList;
    List<Texture> elementalTexList;

    /// <summary>
    /// Number of items. It is used unpadded in the thumbnail group label and two-digit padded in
    /// the light and line labels. Values above 10 would reach handler labels beyond the ten list
    /// entries.
    /// </summary>
    public int num_of_items;

    /// <summary>
    /// Entry i-1 pairs with label t0i or ti; only handler reads these lists.
    /// </summary>
    List<object> thubmFiles = new List<object>();
    List<object> frameFiles = new List<object>();

    bool eventFlg = true;

    // Use this for initialization
    public void Init()
    {
        // Appending on every Init call leaves indexes 0 to 9 unchanged, which is all handler uses.
        thubmFiles.Add("Ыthum_01"); frameFiles.Add("Ыthum_fire");
        thubmFiles.Add("Ыthum_02"); frameFiles.Add("Ыthum_water");
        thubmFiles.Add("Ыthum_03"); frameFiles.Add("Ыthum_water");
        thubmFiles.Add("Ыthum_04"); frameFiles.Add("Ыthum_wind");
        thubmFiles.Add("Ыthum_05"); frameFiles.Add("Ыthum_wind");
        thubmFiles.Add("Ыthum_06"); frameFiles.Add("Ыthum_fire");
        thubmFiles.Add("Ыthum_07"); frameFiles.Add("Ыthum_fire");
        thubmFiles.Add("Ыthum_08"); frameFiles.Add("Ыthum_fire");
        thubmFiles.Add("Ыthum_09"); frameFiles.Add("Ыthum_fire");
        thubmFiles.Add("Ыthum_10"); frameFiles.Add("Ыthum_wind");

        // Handlers are attached here and invoked later by the clip's own event dispatch.
        rootMc.addEventListener("thumb", thumbFnc);

        rootMc.addEventListener("material_light", material_lightFnc);
        rootMc.addEventListener("material_line", material_lineFnc);

        rootMc.addEventListener("SEcallback_1", SEcallbackFnc1);
        rootMc.addEventListener("SEcallback_2", SEcallbackFnc2);
        rootMc.addEventListener("SEcallback_3", SEcallbackFnc3);

        // UV rectangle 0 to 1 maps the whole texture onto a 1000 by 948 area; the blur clip gets
        // an identical drawing.
        var illust_base = rootMc.getChildByName("illust_base") as MovieClip;
        var illust_img = illust_base.getChildByName("illust_img") as MovieClip;
        illust_img.graphics.drawRectUV(largeTex, new Rect(0.0f, 0.0f, 1.0f, 1.0f), new Rect(0.0f, 0.0f, 1000, 948));

        var illust_blur = rootMc.getChildByName("illust_blur") as MovieClip;
        illust_img = illust_blur.getChildByName("illust_img") as MovieClip;
        illust_img.graphics.drawRectUV(largeTex, new Rect(0.0f, 0.0f, 1.0f, 1.0f), new Rect(0.0f, 0.0f, 1000, 948));
    }

    /// <summary>
    /// Each callback creates its own CriAtomSourceCreator and requests one cue; no creator is
    /// stored.
    /// </summary>
    void SEcallbackFnc1(CEvent e)
    {
        CriAtomSourceCreator creator = new CriAtomSourceCreator();
        creator.CreateSE("SE_010055");
    }
    void SEcallbackFnc2(CEvent e)
    {
        CriAtomSourceCreator creator = new CriAtomSourceCreator();
        creator.CreateJINGLE("JIN_POWERUP_START", false, false);
    }
    void SEcallbackFnc3(CEvent e)
    {
        CriAtomSourceCreator creator = new CriAtomSourceCreator();
        creator.CreateSE("SE_010056");
    }

    /// <summary>
    /// Init draws this texture immediately, so this must be called before Init.
    /// </summary>
    public void SetLargeImage(Texture tex)
    {
        largeTex = tex;
    }

    /// <summary>
    /// handler indexes this list by label number minus 1, so it must be assigned before the
    /// timeline reaches any tNN frame.
    /// </summary>
    public void SetIcons(List<Texture> texList)
    {
        iconTexList = texList;
    }

    public void SetElemental(List<Texture> texList)
    {
        elementalTexList = texList;
    }

    /// <summary>
    /// With 4 items the group stops on "m4" and frame scripts are attached to t01, t02, t03 and t04
    /// of sozai. With zero or fewer items, no scripts are attached.
    /// </summary>
    void thumbFnc(CEvent e)
    {
        var currentTarget = e.currentTarget as MovieClip;
        var mater_thumb_grp = currentTarget.getChildByName("material_thumb_grp") as MovieClip;

        mater_thumb_grp.gotoAndStop("m" + num_of_items);
        var sozai = mater_thumb_grp.getChildByName("sozai") as MovieClip;

        for (int i = 1; i <= num_of_items; i++)
        {
            // Two-digit padding: "0" + 9 is "09", while "0" + 10 is "010", which is trimmed to
            // "10".
            var fff = "0" + i;
            fff = fff.Substring(fff.Length - 2, 2);

            sozai.addFrameScript("t" + fff, handler);
        }
    }

    void material_lightFnc(CEvent e)
    {
        var currentTarget = e.currentTarget as MovieClip;
        var material_light = currentTarget.getChildByName("material_light") as MovieClip;

        // Five items give "05", so the clip stops on "m_line05" in the method below as well.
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
    /// The current label minus its leading letter is the item number: label "t07" gives "07", child
    /// "gousei_sozai07" and index 6.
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

        // Both lists hold ten entries and are indexed before the icon-count test, so the label
        // number has to be between 1 and 10.
        string thumbFile = thubmFiles[int.Parse(strNumber) - 1].ToString();
        string frameFile = frameFiles[int.Parse(strNumber) - 1].ToString();

        int num = int.Parse(strNumber) - 1;
        // Icons not supplied for this position leave the thumbnail empty.
        if (num >= iconTexList.Count)
        {
            return;
        }
        thumb_img.graphics.drawRectUV(iconTexList[num], new Rect(0.0f, 0.0f, 1.0f, 1.0f), new Rect(0.0f, 0.0f, 159, 159));
        // Frames are drawn only when elemental textures exist, and that list then needs an entry
        // at every index the icon list allows.
        if (elementalTexList.Count > 0)
        {
            thumb_frame.graphics.drawRectUV(elementalTexList[num], new Rect(0.0f, 0.0f, 1.0f, 1.0f), new Rect(0.0f, 0.0f, 171, 164));
        }
    }
}
