/*
 * Drives one character-selection slot. Init reads the entry at mIndex from
 * Global.mInterClient.mCharList and fills in the name, level, background, title sprite and name
 * colour, or shows a create-character prompt when the list is too short. Which slot is selected
 * lives in the shared mChar.SelectChar, and Init and ChangeState compare it with mIndex to choose
 * highlighted or dimmed visuals. On_Click either selects the slot through mChar.Char_Click and
 * moves the shared job effect onto it, or switches mChar to its creation panel.
 */
using UnityEngine;

public class Char : MonoBehaviour
{
    public NewCharacter mChar;
    public UISprite CharTitle;
    public UISprite CharBG;
    public UILabel CharLevel;
    public UILabel CharName;
    public string mName = string.Empty;
    /// <summary>
    /// Zero-based position in mCharList; the slot holds a character only when the list has at least
    /// mIndex + 1 entries.
    /// </summary>
    public int mIndex;
    public int mJob;
    public int mSex;
    /// <summary>
    /// Packed value: the low 16 bits are the level and the high 16 bits a second count shown in
    /// brackets by Init.
    /// </summary>
    public int mLevel;
    /// <summary>
    /// Set by Init; On_Click uses it to choose between selecting the slot and opening creation.
    /// </summary>
    public bool HasChar = false;

    public void Init()
    {
        if (Global.mInterClient.mCharList.Count >= mIndex + 1)
        {
            HasChar = true;
            mJob = Global.mInterClient.mCharList[mIndex].mJob;
            mSex = Global.mInterClient.mCharList[mIndex].mGender;
            mLevel = Global.mInterClient.mCharList[mIndex].mLevel;
            mName = Global.mInterClient.mCharList[mIndex].mName;

            // Only the displayed text loses the first substring matching this bracketed pattern;
            // mName keeps the full string.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"【(.*?)区】");
            var result = reg.Match(mName);

            if (result != null && !string.IsNullOrEmpty(result.Value))
            {
                CharName.text = mName.Replace(result.Value, string.Empty);
            }
            else
            {
                CharName.text = mName;
            }
            
            // Example: mLevel = 0x00020050 has high part 2 and low part 80, so the label reads "Lv
            // . 80 [2转]". With a high part of 0 the raw value is shown as "Lv.80".
            if(mLevel>>16 <=0)
            {
                   CharLevel.text = "Lv."+mLevel.ToString();
            }
            else
            {
             CharLevel.text = "Lv . "+((mLevel &0xFFFF)).ToString()+" ["+((mLevel>>16)).ToString()+"转]";
            }
            

            // Only the selected slot is highlighted and gets the job effect; a job outside 100–102
            // leaves the title sprite unchanged.
            if (mChar.SelectChar == mIndex)
            {
                CharBG.spriteName = "hanniu";
                switch (mJob)
                {
                    case 100:
                        CharTitle.spriteName = "zhanshizhang1";
                        break;
                    case 101:
                        CharTitle.spriteName = "fashizhang1";
                        break;
                    case 102:
                        CharTitle.spriteName = "daoshizhang1";
                        break;
                }
                CharName.color = new Color((243f / 255f), (192f / 255f), (38f / 255f));
                SetEffect();
            }
            else
            {
                CharBG.spriteName = "cjanniu";
                switch (mJob)
                {
                    case 100:
                        CharTitle.spriteName = "zhanshizhang2";
                        break;
                    case 101:
                        CharTitle.spriteName = "fashizhang2";
                        break;
                    case 102:
                        CharTitle.spriteName = "daoshizhang2";
                        break;
                }
                CharName.color = new Color((114f / 255f), (101f / 255f), (99f / 255f));
            }
        }
        else
        {
            HasChar = false;
            CharBG.spriteName = "cjanniu";
            CharTitle.spriteName = "yuan2";
            CharName.text = "创建角色";
            CharName.color = new Color((114f / 255f), (101f / 255f), (99f / 255f));
            CharLevel.text = string.Empty;
        }
        // The sprite names may have changed, so sizes are reset to the new sprites' native
        // dimensions.
        CharBG.MakePixelPerfect();
        CharTitle.MakePixelPerfect();

        // The first slot is clicked automatically, and the null sender keeps this click silent.
        if (mIndex == 0) On_Click();
    }

    /// <summary>
    /// Repaints only the selected or unselected visuals after mChar.SelectChar changes; name text,
    /// level and job effect stay as Init left them.
    /// </summary>
    public void ChangeState()
    {
        if (mChar.SelectChar == mIndex)
        {
            CharBG.spriteName = "hanniu";
            switch (mJob)
            {
                case 100:
                    CharTitle.spriteName = "zhanshizhang1";
                    break;
                case 101:
                    CharTitle.spriteName = "fashizhang1";
                    break;
                case 102:
                    CharTitle.spriteName = "daoshizhang1";
                    break;
            }
            CharName.color = new Color((243f / 255f), (192f / 255f), (38f / 255f));
        }
        else
        {
            CharBG.spriteName = "cjanniu";
            switch (mJob)
            {
                case 100:
                    CharTitle.spriteName = "zhanshizhang2";
                    break;
                case 101:
                    CharTitle.spriteName = "fashizhang2";
                    break;
                case 102:
                    CharTitle.spriteName = "daoshizhang2";
                    break;
            }
            CharName.color = new Color((114f / 255f), (101f / 255f), (99f / 255f));
        }
        CharBG.MakePixelPerfect();
        CharTitle.MakePixelPerfect();

    }

    public void On_Click(GameObject sender = null)
    {
        if (HasChar)
        {
            // Sound plays only for a real click on a slot that isn't already selected.
            if (mChar.SelectChar != mIndex && sender != null)
            {
                PlaySound();
            }

            mChar.Char_Click(this);
            SetEffect();
        }
        else
        {
            PlaySound();
            mChar.InitType(NewCharacter.CharPanelType.Creat);
        }
    }

    /// <summary>
    /// mChar.JobEffect holds three effects shared by every slot. The one for this job is reparented
    /// here at (-110, 4, 0), which takes it from whichever slot held it, and the other two are
    /// hidden. Other job values change nothing.
    /// </summary>
    private void SetEffect()
    {
        switch (mJob)
        {
            case 100:
                mChar.JobEffect[0].transform.parent = this.transform;
                mChar.JobEffect[0].transform.localPosition = new Vector3(-110, 4, 0);
                mChar.JobEffect[0].SetActive(true);
                mChar.JobEffect[1].SetActive(false);
                mChar.JobEffect[2].SetActive(false);
                break;
            case 101:
                mChar.JobEffect[1].transform.parent = this.transform;
                mChar.JobEffect[1].transform.localPosition = new Vector3(-110, 4, 0);
                mChar.JobEffect[1].SetActive(true);
                mChar.JobEffect[0].SetActive(false);
                mChar.JobEffect[2].SetActive(false);
                break;
            case 102:
                mChar.JobEffect[2].transform.parent = this.transform;
                mChar.JobEffect[2].transform.localPosition = new Vector3(-110, 4, 0);
                mChar.JobEffect[2].SetActive(true);
                mChar.JobEffect[0].SetActive(false);
                mChar.JobEffect[1].SetActive(false);
                break;
        }
    }

    public void PlaySound()
    {
        Global.OpenCloseSound();
    }

}
