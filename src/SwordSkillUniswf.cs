/*
 * Feeds textures and an item count into a Uniswf movie clip and answers its timeline events.
 * Callers set the large image, the icon list and num_of_items, then call Init. Init fills the
 * three name lists, registers the event listeners on rootMc and draws the large texture into both
 * illust_img clips. During playback, the thumb event jumps the thumbnail group to the frame for
 * the item count and adds a frame script per item, and each script run (handler) draws that item's
 * icon. The light and line events jump their clips to labels for the count, and the three sound
 * events play cues through CriAtomSourceCreator.
 */
using System.Collections.Generic;
using UnityEngine;

using Game.Scene.Common;

public class SwordSkillUniswf : MonoBehaviour
{
    // Uniswf读込
    public pumpkin.display.MovieClip rootMc;

    // 大画像(1000×948)
    private Texture largeTex = null;
    // サムネアイコン(163×163)
    private List<Texture> iconTexList;

    // 剔ｽ禔数(3, 5, 7, 10)
    public int num_of_items = 0;

    // 固定列表
    private List<object> thubmFiles = new List<object>();      // サムネ素材
    /// <summary>
    /// All three lists are indexed alike: entry k belongs to item k+1, which handler looks up from
    /// the frame label.
    /// </summary>
    private List<object> frameFiles = new List<object>();      // サムネ枠
    private List<object> baseFiles = new List<object>();       // サムネ背景

    // Eventフラグ翊示制御
    private bool eventFlg = true;

    // Use this for initialization
    public void Init()
    {
        // Init appends to the lists, so each call adds ten more entries; handler only ever reads
        // the first ten.
        thubmFiles.Add("thumb_item_img1");
        frameFiles.Add("thumb_item_flame");
        baseFiles.Add("thumb_item_base");
        thubmFiles.Add("thumb_item_img2");
        frameFiles.Add("thumb_item_flame");
        baseFiles.Add("thumb_item_base");
        thubmFiles.Add("thumb_item_img3");
        frameFiles.Add("thumb_item_flame");
        baseFiles.Add("thumb_item_base");
        thubmFiles.Add("thumb_item_img4");
        frameFiles.Add("thumb_item_flame");
        baseFiles.Add("thumb_item_base");
        thubmFiles.Add("thumb_item_img5");
        frameFiles.Add("thumb_item_flame");
        baseFiles.Add("thumb_item_base");
        thubmFiles.Add("thumb_item_img6");
        frameFiles.Add("thumb_item_flame");
        baseFiles.Add("thumb_item_base");
        thubmFiles.Add("thumb_item_img7");
        frameFiles.Add("thumb_item_flame");
        baseFiles.Add("thumb_item_base");
        thubmFiles.Add("thumb_item_img8");
        frameFiles.Add("thumb_item_flame");
        baseFiles.Add("thumb_item_base");
        thubmFiles.Add("thumb_item_img9");
        frameFiles.Add("thumb_item_flame");
        baseFiles.Add("thumb_item_base");
        thubmFiles.Add("thumb_item_img10");
        frameFiles.Add("thumb_item_flame");
        baseFiles.Add("thumb_item_base");

        // Event配置
        rootMc.addEventListener("thumb", thumbFnc);                   // lisセ生成
        rootMc.addEventListener("material_light", material_lightFnc);   // 亮度
        rootMc.addEventListener("material_line", material_lineFnc);     // ライン
        // The three sound events each create a new CriAtomSourceCreator per call; the second plays
        // a jingle rather than a sound effect.
        rootMc.addEventListener("SEcallback_1", SEcallbackFnc1);    // SE_01
        rootMc.addEventListener("SEcallback_2", SEcallbackFnc2);    // SE_02
        rootMc.addEventListener("SEcallback_3", SEcallbackFnc3);    // SE_03

        // 大画像描写
        pumpkin.display.MovieClip illust_base = rootMc.getChildByName("illust_base") as pumpkin.display.MovieClip;
        // largeTex must already be set by SetLargeImage; the full UV range is drawn into a 1000 by
        // 948 rect.
        pumpkin.display.MovieClip illust_img = illust_base.getChildByName("illust_img") as pumpkin.display.MovieClip;
        illust_img.graphics.drawRectUV(largeTex,
                                        new Rect(0f, 0f, 1f, 1f),
                                        new Rect(0f, 0f, 1000f, 948f));

        // 大画像描写
        pumpkin.display.MovieClip illust_blur = rootMc.getChildByName("illust_blur") as pumpkin.display.MovieClip;
        // The same texture is drawn a second time into the illust_img child of the blur clip.
        illust_img = illust_blur.getChildByName("illust_img") as pumpkin.display.MovieClip;
        illust_img.graphics.drawRectUV(largeTex,
                                        new Rect(0f, 0f, 1f, 1f),
                                        new Rect(0f, 0f, 1000f, 948f));


    }

    // 大画像
    public void SetLargeImage(Texture tex)
    {
        largeTex = tex;
    }

    // 小画像
    public void SetIcons(List<Texture> texList)
    {
        iconTexList = texList;
    }

    /**
     * @brief   SE_01
     */
    private void SEcallbackFnc1(pumpkin.events.CEvent e)
    {
        CriAtomSourceCreator cas = new CriAtomSourceCreator();
        cas.CreateSE("SE_010041");
    }

    /**
     * @brief   SE_02
     */
    private void SEcallbackFnc2(pumpkin.events.CEvent e)
    {
        CriAtomSourceCreator cas = new CriAtomSourceCreator();
        cas.CreateJINGLE("JIN_POWERUP_START", false, false);
    }

    /**
     * @brief   SE_03 剣ｽ禔精度招待背景升格昴
     */
    private void SEcallbackFnc3(pumpkin.events.CEvent e)
    {
        CriAtomSourceCreator cas = new CriAtomSourceCreator();
        cas.CreateSE("SE_010054");
    }

    /**
     * @brief   lisセ生成
     */
    private void thumbFnc(pumpkin.events.CEvent e)
    {
        pumpkin.display.MovieClip mc = e.currentTarget as pumpkin.display.MovieClip;
        pumpkin.display.MovieClip material_thumb_grp = mc.getChildByName("material_thumb_grp") as pumpkin.display.MovieClip;
        // The frame label encodes the count without padding; for example, 5 items selects "m5".
        material_thumb_grp.gotoAndStop("m" + num_of_items);
        var item_sozai = material_thumb_grp.getChildByName("sozai") as pumpkin.display.MovieClip;
        for (int i = 1; i <= num_of_items; i++)
        {
            // Zero-pads to two digits by prefixing "0" and keeping the last two characters; i=3
            // gives "03" and label "t03", and i=10 gives "010" and keeps "10".
            string str = "0" + i;
            str = str.Substring(str.Length - 2, 2);
            item_sozai.addFrameScript("t" + str, handler);      // t01
        }
    }

    /**
     * @brief   亮度
     */
    private void material_lightFnc(pumpkin.events.CEvent e)
    {
        pumpkin.display.MovieClip mc = e.currentTarget as pumpkin.display.MovieClip;
        pumpkin.display.MovieClip material_light = mc.getChildByName("material_light") as pumpkin.display.MovieClip;
        // Same two-digit padding; for example, 7 items selects the label "m_light07".
        string str = "0" + num_of_items;
        str = str.Substring(str.Length - 2, 2);
        material_light.gotoAndStop("m_light" + str);
    }

    /**
     * @brief   ライン
     */
    private void material_lineFnc(pumpkin.events.CEvent e)
    {
        pumpkin.display.MovieClip mc = e.currentTarget as pumpkin.display.MovieClip;
        pumpkin.display.MovieClip material_line = mc.getChildByName("material_line") as pumpkin.display.MovieClip;
        string str = "0" + num_of_items;
        str = str.Substring(str.Length - 2, 2);
        material_line.gotoAndStop("m_line" + str);
    }

    /**
     * @brief   lisセ生成惆呾
     */
    private void handler(pumpkin.events.CEvent e)
    {
        pumpkin.display.MovieClip sozai = e.currentTarget as pumpkin.display.MovieClip;
        // The label is a "t" followed by two digits; dropping the first character turns "t05" into
        // "05", which selects gousei_sozai05.
        string str = sozai.currentLabel;
        str = str.Substring(1, str.Length - 1);
        pumpkin.display.MovieClip gousei_sozai = sozai.getChildByName("gousei_sozai" + str) as pumpkin.display.MovieClip;  // gousei_sozai(01~10)
        pumpkin.display.MovieClip thumb_img_base = gousei_sozai.getChildByName("thumb_img_base") as pumpkin.display.MovieClip;
        // 各lisの名称
        pumpkin.display.MovieClip thumb_img_item = thumb_img_base.getChildByName("thumb_img_item") as pumpkin.display.MovieClip;
        pumpkin.display.MovieClip thumb_frame_item = thumb_img_base.getChildByName("thumb_frame_item") as pumpkin.display.MovieClip;
        pumpkin.display.MovieClip thumb_base_item = thumb_img_base.getChildByName("thumb_base_item") as pumpkin.display.MovieClip;

        // "05" parses to 5, so item 5 reads list index 4.
        string thumbName = thubmFiles[int.Parse(str) - 1].ToString();
        string frameName = frameFiles[int.Parse(str) - 1].ToString();
        string baseName = baseFiles[int.Parse(str) - 1].ToString();
        // サムネアイコンテクスチャ描写情报取得
        int iconTexNo = int.Parse(str) - 1;
        // 描画元テクスチャが取得できない場合は、処理しない(リストサイズ確認)
        if (iconTexNo >= iconTexList.Count)
        {
            return;
        }
        // サムネイル画像描画(1)
        thumb_img_item.graphics.drawRectUV(iconTexList[iconTexNo],
                                            new Rect(0f, 0f, 1f, 1f),
                                            new Rect(0f, 0f, 163f, 163f));
    }
}
