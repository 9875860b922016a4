/*
 * Holds one character's settings parsed from a JSON string with LitJson, and can serialise them
 * back with CreateJson. The parsing constructor reads the required keys first and the optional
 * feature limits afterwards. Each limit falls back to a "no" limit when its key is absent. An
 * exception inside the try block is logged with the raw JSON and leaves the fields read so far in
 * place. CharacterDetail and CAnimations describe a character's animation clips, looked up by clip
 * name.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;


/// <summary>
/// 这是一个可以序列化的Json 字符串存储类
/// </summary>
[System.Serializable]
public class CharacterData
{
    public string mPath;/*eg:path= "Resources/characters/robot/robot*/

    public string mSerieID;
    public string mCharacterID;

    public List<string> mPoseList;/*eg:pose_name_list=    "pose_1    pose_2     pose_3"*/

    public List<string> mFaceList; /*eg:face_name_list =  "face_1     face_2      face_3"*/

    public string mSelectPose; /* string-single   eg: selected_pose_name = "pose_1"*/

    public string mSelectFace; /* string-single   eg : selected_pose_name = "face_1"*/

    #region 版权水印
    public string waterMarkPath;
    #endregion


    //条数限制
    public string maxNumLimit;

    //元素限制 贴纸的类型 text img 
    public PartFunctionLimit pasterTypeLimit;
     
    //角色滤镜
    public PartFunctionLimit filterLimit;

    //跨界组合
    public PartFunctionLimit otherSeriesLimit;

    //橡皮擦
    public FunctionLimit eraseLimit;

    #region 构造函数

    /// <summary>
    /// Parameterless form used when building the object field by field. It only creates the empty
    /// pose and face lists.
    /// </summary>
    public CharacterData()
    {
        mPoseList = new List<string>();
        mFaceList = new List<string>();
    }

    public CharacterData(string jsonStr)
    {

        mPoseList = new List<string>();
        mFaceList = new List<string>();



        // Parsing happens before the try block, so text that is not valid JSON throws to the
        // caller instead of being logged below.
        JsonData json_Data_ALL = JsonMapper.ToObject(jsonStr);
        try
        {
            // These keys are read unconditionally. If one is missing, control jumps to the catch,
            // and every field after it stays unset.
            mPath = json_Data_ALL["mPath"].ToString();
            mSerieID = json_Data_ALL["mSerieID"].ToString();
            mCharacterID = json_Data_ALL["mCharacterID"].ToString();

            mSelectPose = json_Data_ALL["mSelectPose"].ToString();
            mSelectFace = json_Data_ALL["mSelectFace"].ToString();
            JsonData pose_arry = json_Data_ALL["mPoseList"];
            JsonData face_arry = json_Data_ALL["mFaceList"];


            for (int i = 0; i < pose_arry.Count; i++)
            {
                mPoseList.Add(pose_arry[i].ToString());
            }

            for (int i = 0; i < face_arry.Count; i++)
            {
                mFaceList.Add(face_arry[i].ToString());
            }

            #region 版权

            // Optional. It stays null when absent, which GetCurrentControlledCharacterChanged
            // treats as no watermark to load.
            if (json_Data_ALL.Keys.Contains("waterMarkPath"))
            {
                waterMarkPath = json_Data_ALL["waterMarkPath"].ToString();
            }
            #endregion

            // Kept as a string and defaulted to "5" when the key is missing.
            maxNumLimit = !json_Data_ALL.Keys.Contains("maxNumLimit") ? "5" : json_Data_ALL["maxNumLimit"].ToString();

            // Each limit uses the same pattern: limitType defaults to empty when missing,
            // containsArr is optional, and an absent limit key becomes a "no" limit.
            if (json_Data_ALL.Keys.Contains("pasterTypeLimit"))
            {
                JsonData limit = json_Data_ALL["pasterTypeLimit"];

                string limitType = string.Empty;
                if (limit.Keys.Contains("limitType"))
                {
                    limitType = limit["limitType"].ToString();
                }

                if (limit.Keys.Contains("containsArr"))
                {
                    string[] arr = GetArryFromJsonData(limit["containsArr"]);
                    pasterTypeLimit = new PartFunctionLimit(limitType, arr);
                }
                else
                {
                    pasterTypeLimit = new PartFunctionLimit(limitType);
                }
            }
            //如果没有赋值使用默认值
            else pasterTypeLimit = new PartFunctionLimit("no");
            // A "no" paster limit, whether it was defaulted or set explicitly, always gets the
            // full allow-list of image, image_text and text. This replaces any containsArr the
            // JSON carried. The other limits get no such fill.
            if (pasterTypeLimit.limitType.Equals("no"))//如果是主动设置成 不限制 也要是默认值
            {
                pasterTypeLimit.containsArr = new string[] { "image", "image_text", "text" };
            }
            // Tags the limit with the JSON key it came from.
            pasterTypeLimit.functionName = "pasterTypeLimit";

            #region 滤镜

            if (json_Data_ALL.Keys.Contains("filterLimit"))
            {
                JsonData limit = json_Data_ALL["filterLimit"];

                string limitType = string.Empty;
                if (limit.Keys.Contains("limitType"))
                {
                    limitType = limit["limitType"].ToString();
                }
                if (limit.Keys.Contains("containsArr"))
                {
                    string[] arr = GetArryFromJsonData(limit["containsArr"]);
                    filterLimit = new PartFunctionLimit(limitType, arr);
                }
                else
                {
                    filterLimit = new PartFunctionLimit(limitType);
                }
            }
            else filterLimit = new PartFunctionLimit("no");
            filterLimit.functionName = "filterLimit";

            #endregion

            #region 跨界组合
            if (json_Data_ALL.Keys.Contains("otherSeriesLimit"))
            {
                JsonData limit = json_Data_ALL["otherSeriesLimit"];

                string limitType = string.Empty;
                if (limit.Keys.Contains("limitType"))
                {
                    limitType = limit["limitType"].ToString();
                }
                if (limit.Keys.Contains("containsArr"))
                {
                    string[] arr = GetArryFromJsonData(limit["containsArr"]);
                    otherSeriesLimit = new PartFunctionLimit(limitType, arr);
                }
                else
                {
                    otherSeriesLimit = new PartFunctionLimit(limitType);
                }
            }
            else otherSeriesLimit = new PartFunctionLimit("no");
            otherSeriesLimit.functionName = "otherSeriesLimit";
            #endregion

            #region 橡皮擦功能
            if (json_Data_ALL.Keys.Contains("eraseLimit"))
            {
                JsonData limit = json_Data_ALL["eraseLimit"];

                string limitType = string.Empty;
                if (limit.Keys.Contains("limitType"))
                {
                    limitType = limit["limitType"].ToString();
                }
                if (limit.Keys.Contains("containsArr"))
                {
                    string[] arr = GetArryFromJsonData(limit["containsArr"]);
                    eraseLimit = new PartFunctionLimit(limitType, arr);
                }
                else
                {
                    eraseLimit = new PartFunctionLimit(limitType);
                }
            }
            else eraseLimit = new PartFunctionLimit("no");
            eraseLimit.functionName = "eraseLimit";
            #endregion
        }
        catch
        {
            Debug.LogError("json data wrong: \n" + jsonStr);
        }
    }



    #endregion


    #region 辅助
    /// <summary>
    /// 将Data 里面的数据创建一个Json字符串
    /// </summary>
    /// <returns></returns>
    public string CreateJson()
    {
        // LitJson serialises the object's public members, so the output keys follow the field
        // names above.
        return JsonMapper.ToJson(this);
    }


    /// <summary>
    /// Returns null for null input. Otherwise it copies each element's ToString in order; for
    /// example, ["text","image"] becomes {"text","image"}.
    /// </summary>
    private string[] GetArryFromJsonData(JsonData jd)
    {
        if (jd == null) return null;
        string[] arr = new string[jd.Count];
        for (int i = 0; i < jd.Count; i++)
        {
            arr[i] = jd[i].ToString();
        }
        return arr;
    }
    #endregion
}


/// <summary>
/// Animation catalogue for one character, keyed by clip name through GetAnimationInfo.
/// </summary>
public class CharacterDetail
{
    public string version;
    public string character_id;
    public string serie_id;
    public List<CAnimations> animtionList;


    public CharacterDetail()
    {
        animtionList = new List<CAnimations>();
    }

    /// <param name="_animation_clip_name">eg:pose_1, face_1,special_1</param>
    public CAnimations GetAnimationInfo(string _animation_clip_name)
    {
        // Linear search returning the first clip whose name matches exactly. A null or empty list,
        // or no match, gives null.
        if (animtionList == null || animtionList.Count == 0)
            return null;
        for (int i = 0; i < animtionList.Count; i++)
        {
            if (animtionList[i].clip_name.Equals(_animation_clip_name))
            {
                return animtionList[i];
            }
        }
        return null;
    }

}

public class CAnimations
{
    public string clip_name;
    public string animation_type;
    //eg:pose_2_1,face_3_2,special_2_3 ,
    //type代表着   pose /face/special, 
    //第一个数字 _2 代表z 形象的编号  eg: zorn_2_1
    //第二个数字  _ 1代表动作的编号   eg  pose_1, face_1,  special_1, 鲁道夫都是从1 到4 

    public string animation_name_cn;
    public string animation_name_zh;
    public string animation_name_en;
    public string animation_name_jp;
    public string animation_image_url;
    public string animation_audio_url;

    /// <summary>
    /// Frame range of the clip inside its source animation.
    /// </summary>
    public int first_frame;
    public int last_frame;

    public string animation_play_type;
    //"once","loop","reverse","stay"

    //以列表的形式记录的 特殊动作(动作绑定看镜头) 帧数区间
    public string look_camera_effect;
}
/// <summary>
/// Scene helper that parses the Inspector string at Start and logs the JSON produced from the
/// result, showing which fields survived parsing.
/// </summary>
public class testCharacterData : MonoBehaviour
{

    public string testData;
    public CharacterData data;

    void Start()
    {
        data = new CharacterData(testData);
        Debug.Log(data.CreateJson());
    }

    void Update()
    {

    }
}
