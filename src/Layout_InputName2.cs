/*
 * Drives a five-character kana name entry screen. Taps on a generated grid of kana buttons append
 * one unit each to nameTextList, and the voicing, small-kana and delete buttons only rewrite or
 * remove its last unit. SetNameText rebuilds the TextMeshPro display from that list after every
 * edit. CharaNumberLimit sets the over and under flags shared by the key handlers and the OK
 * button: once more than five units are held, further key presses are ignored until a deletion. OK
 * writes the displayed text to SaveData as the family name when nameType is "Family" and as the
 * first name otherwise, then returns to Layout_InputName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class Layout_InputName2 : L4_LayoutController
{

    //入力した文字の配列をつくる用。
    List<string> nameTextList = new List<string>();
    /// <summary>
    /// Grid row (j / 5) and column (j % 5) of the key being placed; they are written for every
    /// table index, including the skipped empty cells.
    /// </summary>
    int lineAjustNumber;
    int columnAjustNumber;
    TextMeshPro inputName;
    /// <summary>
    /// Only the exact value "Family" selects the family-name path; any other value is treated as
    /// the first name.
    /// </summary>
    public static string nameType = "First";

    /// <summary>
    /// Scratch field for the last unit read by the conversion methods; the loop in SetNameText
    /// declares its own local of the same name.
    /// </summary>
    string nameUnit;
    /// <summary>
    /// True after CharaNumberLimit saw more than five units; key taps and OK return early while it
    /// is set.
    /// </summary>
    bool existOverFlag;
    bool existUnderFlag;

    /// <summary>
    /// Fifty cells, read five per row by SetImage; the string.Empty cells leave gaps in the ya row,
    /// and the last two entries are the voicing keys handled specially on tap.
    /// </summary>
    string[] hiragana = {"あ","い","う","え","お",
        "か","き","く","け","こ",
        "さ","し","す","せ","そ",
        "た","ち","つ","て","と",
        "な","に","ぬ","ね","の",
        "は","ひ","ふ","へ","ほ",
        "ま","み","む","め","も",
        "や",string.Empty,"ゆ",string.Empty,"よ",
        "ら","り","る","れ","ろ",
        "わ","を","ん","゛","゜"
    };

    string[] katakana = {"ア","イ","ウ","エ","オ",
        "カ","キ","ク","ケ","コ",
        "サ","シ","ス","セ","ソ",
        "タ","チ","ツ","テ","ト",
        "ナ","ニ","ヌ","ネ","ノ",
        "ハ","ヒ","フ","ヘ","ホ",
        "マ","ミ","ム","メ","モ",
        "ヤ",string.Empty,"ユ",string.Empty,"ヨ",
        "ラ","リ","ル","レ","ロ",
        "ワ","ヲ","ン","゛","゜"
    };

    /// <summary>
    /// Maps a base kana to its voiced form; the handakuon entries let ゛ turn a ぱ-row kana back into
    /// the ば row.
    /// </summary>
    Dictionary<string, string> dakuonDic = new Dictionary<string, string>
    {
        {"か","が" },
        {"き","ぎ" },
        {"く","ぐ" },
        {"け","げ" },
        {"こ","ご" },
        {"さ","ざ" },
        {"し","じ" },
        {"す","ず" },
        {"せ","ぜ" },
        {"そ","ぞ" },
        {"た","だ" },
        {"ち","ぢ" },
        {"つ","づ" },
        {"て","で" },
        {"と","ど" },
        {"は","ば" },
        {"ひ","び" },
        {"ふ","ぶ" },
        {"へ","べ" },
        {"ほ","ぼ" },
        {"ぱ","ば" },
        {"ぴ","び" },
        {"ぷ","ぶ" },
        {"ぺ","べ" },
        {"ぽ","ぼ" },

        {"カ","ガ" },
        {"キ","ギ" },
        {"ク","グ" },
        {"ケ","ゲ" },
        {"コ","ゴ" },
        {"サ","ザ" },
        {"シ","ジ" },
        {"ス","ズ" },
        {"セ","ゼ" },
        {"ソ","ゾ" },
        {"タ","ダ" },
        {"チ","ヂ" },
        {"ツ","ヅ" },
        {"テ","デ" },
        {"ト","ド" },
        {"ハ","バ" },
        {"ヒ","ビ" },
        {"フ","ブ" },
        {"ヘ","ベ" },
        {"ホ","ボ" },
        {"パ","バ" },
        {"ピ","ビ" },
        {"プ","ブ" },
        {"ペ","ベ" },
        {"ポ","ボ" },
    };


    /// <summary>
    /// Accepts both plain and already voiced は-row kana, so ゜ on "ば" yields "ぱ".
    /// </summary>
    Dictionary<string, string> handakuonDic = new Dictionary<string, string>
    {
        {"は","ぱ" },
        {"ひ","ぴ" },
        {"ふ","ぷ" },
        {"へ","ぺ" },
        {"ほ","ぽ" },
        {"ば","ぱ" },
        {"び","ぴ" },
        {"ぶ","ぷ" },
        {"べ","ぺ" },
        {"ぼ","ぽ" },
        {"ハ","パ" },
        {"ヒ","ピ" },
        {"フ","プ" },
        {"ヘ","ペ" },
        {"ホ","ポ" },
        {"バ","パ" },
        {"ビ","ピ" },
        {"ブ","プ" },
        {"ベ","ペ" },
        {"ボ","ポ" },
    };

    Dictionary<string, string> komojiDic = new Dictionary<string, string>
    {
        {"あ","ぁ" },
        {"い","ぃ" },
        {"う","ぅ" },
        {"え","ぇ" },
        {"お","ぉ" },
        {"つ","っ" },
        {"や","ゃ" },
        {"ゆ","ゅ" },
        {"よ","ょ" },
        {"わ","ゎ" },

        {"ア","ァ" },
        {"イ","ィ" },
        {"ウ","ゥ" },
        {"エ","ェ" },
        {"オ","ォ" },
        {"ツ","ッ" },
        {"ヤ","ャ" },
        {"ユ","ュ" },
        {"ヨ","ョ" },
        {"ワ","ヮ" },
    };



    public override IEnumerator OnActiveLayout()
    {
        AdController.HideBanner();
        // Vertical scroll range of the key grid.
        Find("CharaButtonManager").GetComponent<ScrollController>().minY = 0;
        Find("CharaButtonManager").GetComponent<ScrollController>().maxY = 460;

        L4_ClickEvent.SetOnClickEvent(Find("BackDirection"), delegate
        {
            // Empties the buffer so the next activation rebuilds it from SaveData alone instead of
            // appending to leftover units.
            nameTextList = new List<string>();
            L4_LayoutController.ChangeLayout("Layout_InputName");
            L4_Sound.PlaySE("se_tap");
        });

        L4_ClickEvent.SetOnClickEvent(Find("InputButton/kana"), delegate
        {
            // Rebuilds the whole grid from the katakana table; the kana and hiragana buttons swap
            // visibility so only the opposite script is offered.
            SetImage(katakana);
            Find("InputButton/kana").gameObject.SetActive(false);
            Find("InputButton/hiragana").gameObject.SetActive(true);
            L4_Sound.PlaySE("se_tap");
        });

        L4_ClickEvent.SetOnClickEvent(Find("InputButton/hiragana"), delegate
        {
            SetImage(hiragana);
            Find("InputButton/kana").gameObject.SetActive(true);
            Find("InputButton/hiragana").gameObject.SetActive(false);
            L4_Sound.PlaySE("se_tap");
        });

        L4_ClickEvent.SetOnClickEvent(Find("InputButton/komoji"), delegate
        {
            ConvertSmallChara();
            // ConvertSmallChara changes only the list, so the display has to be refreshed here.
            SetNameText();
            L4_Sound.PlaySE("se_tap");
        });

        L4_ClickEvent.SetOnClickEvent(Find("InputButton/OneCharacterDelete"), delegate
        {
            DeleteChara();
            L4_Sound.PlaySE("se_tap");
        },true);

        L4_ClickEvent.SetOnClickEvent(Find("InputButton/OKButton"), delegate
        {
            // Re-evaluates the flags from the current count, since they may be stale when OK is
            // tapped.
            CharaNumberLimit();
            if (existOverFlag)
            {
               return; 
            }
            else if (existUnderFlag)
            {
                // CharaNumberLimit sets only the flag for an empty name, so the error text is
                // shown here.
                Find("InputName/ErrorText").SetActive(true);
               return; 
            }
            else if (nameType == "Family")
            {
                // Saves inputName.text, the rendered string, which is the concatenation of the
                // units because the over flag is known to be false here.
                SaveData.SetFamilyName(inputName.text);
                L4_LayoutController.ChangeLayout("Layout_InputName");
            }else
            {
                SaveData.SetFirstName(inputName.text);
                L4_LayoutController.ChangeLayout("Layout_InputName");
            }
            // As with BackDirection, the saved name is not carried over if this layout is shown again.
            nameTextList = new List<string>();
            L4_Sound.PlaySE("se_tap");
        });

        TextMeshPro explainText = Find("InputName/Explain").GetComponent<TextMeshPro>();
        inputName = Find("InputName/TextValue").GetComponent<TextMeshPro>();
        string nameString;

        if (nameType == "Family")
        {
            explainText.text = "私の苗字は";
            nameString = SaveData.GetFamilyName();
        }else
        {
            explainText.text = "私の名前は";
            nameString = SaveData.GetFirstName();
        }
        inputName.text = nameString;
        // Splits the saved name into one-character units so deletion and conversion act per
        // character; an empty saved name leaves the list empty.
        int stringCount = nameString.Length;

        for (int a = 0; a < stringCount; a++)
        {
            nameTextList.Add(nameString.Substring(a, 1));
        }

        // Each activation opens on the hiragana grid.
        SetImage(hiragana);
        yield return null;
    }

    void SetImage(string[] chara)
    {
        // Template key that each visible key is cloned from; it is hidden at the end, so later
        // clones start inactive.
        GameObject objprefab = transform.Find("CharaButtonManager/CharaButtonBase").gameObject;
        Transform parentTF = transform.Find("CharaButtonManager/CharaButtonParent");

        int childCount = parentTF.childCount;
        // childCount is read once and Destroy is deferred, so only the keys from the previous
        // build are removed.
        for (int cnt = 0; cnt < childCount; cnt++)
        {
            Destroy(parentTF.GetChild(cnt).gameObject);
        }

        // Example: j = 7 gives row 1, column 2, placing the key at x = -238 + 2·117 = -4 and y =
        // 260 - 117 = 143.
        for (int j = 0; j < chara.Length; j++)
        {
            lineAjustNumber = j / 5;
            columnAjustNumber = j % 5;


            // Empty cells produce no button but still take their grid slot.
            if (chara[j] == string.Empty)
            {
                continue;
            }

            GameObject newGO = Instantiate(objprefab);
            Transform newTF = newGO.transform;
            // Assigning parent keeps the world position, so localPosition is set explicitly right
            // after.
            newTF.parent = parentTF;

            newTF.localPosition = new Vector3(-238F + columnAjustNumber * 117, 260 - lineAjustNumber * 117, -10F);

            newTF.Find("button/TextValue").GetComponent<TextMeshPro>().text = chara[j];



            // The GameObject name is the character itself, and the tap handler reads it back as
            // the value to insert.
            newGO.name = chara[j];

            L4_ClickEvent.SetOnClickEvent(newGO, () =>
            {
                // At six units the over flag is already set, so a seventh character cannot be
                // added.
                if (existOverFlag)
                {
                    return;
                }
                else if (newGO.name == "゛")
                {
                    AddDakuon();
                }
                else if (newGO.name == "゜")
                {
                    AddHanDakuon();
                }
                else
                {
                    nameTextList.Add(newGO.name);
                }
                SetNameText();
                L4_Sound.PlaySE("se_tap");
            },true);



            // Needed because the template may already be inactive from a previous build, making
            // the clone inactive too.
            newGO.SetActive(true);
        }
        objprefab.SetActive(false);
    }

    void SetNameText()
    {
        // Rebuilt from scratch each time, so every edit is redrawn in full.
        inputName.text = string.Empty;

        CharaNumberLimit();

        if (existOverFlag)
        {
            // A TextMeshPro rich-text tag that draws the whole name in red while it is too long.
            inputName.text = "<color=red>";
        }

        foreach (string nameUnit in nameTextList)
        {
            inputName.text += nameUnit;
        }

    }

    void AddDakuon()
    {

        // Nothing to voice when no character has been entered.
        if (nameTextList.Count == 0)
        {
            return;
        }

        nameUnit = nameTextList[nameTextList.Count - 1];

        // Kana without a voiced form are left unchanged, e.g. "あ" stays "あ"; "か" becomes "が".
        if (dakuonDic.ContainsKey(nameUnit))
        {

            Debug.Log("濁点にします");
            nameTextList[nameTextList.Count - 1] = dakuonDic[nameUnit];
        }
    }

    void AddHanDakuon()
    {
        if (nameTextList.Count == 0)
        {
            return;
        }

        nameUnit = nameTextList[nameTextList.Count - 1];

        // Example: "ひ" or "び" becomes "ぴ"; any other last unit is kept.
        if (handakuonDic.ContainsKey(nameUnit))
        {

            Debug.Log("半濁点にします");
            nameTextList[nameTextList.Count - 1] = handakuonDic[nameUnit];
        }
    }

    void ConvertSmallChara()
    {
        if (nameTextList.Count == 0)
        {
            return;
        }

        nameUnit = nameTextList[nameTextList.Count - 1];


        // Only entries in komojiDic change, e.g. "つ" becomes "っ".
        if (komojiDic.ContainsKey(nameUnit))
        {
            Debug.Log("小文字にします");
            nameTextList[nameTextList.Count - 1] = komojiDic[nameUnit];
        }
    }

    void DeleteChara()
    {
        if (nameTextList.Count == 0)
        {
            return;
        }
        // Removes the last unit and redraws; SetNameText also clears the flags once the count is
        // back within 1–5.
        nameTextList.RemoveAt(nameTextList.Count - 1);
        SetNameText();
    }

    void CharaNumberLimit()
    {
        Debug.Log(nameTextList.Count);
        // Valid range is 1 to 5 units: 6 or more sets the over flag and shows the error, 0 sets
        // the under flag, and 1–5 clears both and hides the error.
        if (nameTextList.Count > 5)
        {
            Find("InputName/ErrorText").SetActive(true);
            existOverFlag = true;
        }else if (nameTextList.Count < 1)
        {
            existUnderFlag = true;
        }
        else
        {
           Find("InputName/ErrorText").SetActive(false);
            existOverFlag = false;
            existUnderFlag = false;
        }
    }

}
