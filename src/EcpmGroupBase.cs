/*
 * Chooses ad groups (integers compared against eCPM prices) across configurable layers for one ad
 * type, using a JSON config and request counters kept in SharedPreUtils. getData parses and caches
 * the config for the type a subclass reports through getAdType. The public lookups then clamp a
 * 1-based level into the config lists and move along that level's list of group values. Counters
 * and day stamps live under keys built from the two static prefixes, so every subclass shares one
 * key space separated by its type suffix. Counters are zeroed only when checkDiffDate or
 * isFirstForDay see a day change.
 */
using System;
using UnityEngine;

public class EcpmGroupBase 
{
    /// <summary>
    /// Counter key is this prefix, an underscore and the ad type, e.g. request_ad_num_instl.
    /// resetRequestNum builds the same keys from enum names, so getAdType must return the enum's
    /// ToString text for the two to match.
    /// </summary>
    private static string REQUEST_NUM_KEY_PREFIX = "request_ad_num"; 
    /// <summary>
    /// Used bare for the global day stamp in checkDiffDate and with a type suffix for the per-type
    /// stamp in isFirstForDay; the two stamps are updated independently.
    /// </summary>
    private static string DIFF_DAY_KEY = "diff_day_key";
    /// <summary>
    /// Cached parsed config. It stays null while no JSON exists, so getData retries the parse on
    /// each call until one succeeds.
    /// </summary>
    private EcpmGroupBean data;

    /// <summary>
    /// The base returns empty text, which matches none of the JSON branches in getData, so only a
    /// subclass that overrides this gets a config.
    /// </summary>
    protected virtual string getAdType()
    {
        return "";
    }

    private string getLayerConfigKey()
    {
        return "ad_config_group_str_" + getAdType();
    }

    public EcpmGroupBean getData()
    {
        // Parsing happens once: after a success, later calls return the cached bean even if
        // EcpmDataMgr's JSON changes.
        if (data == null)
        {
            JSONObject jsonData = null;
            // Only reward, instl and flow have a JSON source; fullvideo, splash or any other type
            // always ends with data null.
            if (getAdType().Equals(EnumClass.AdType.reward.ToString()) && !Constant.IsNullStr(EcpmDataMgr.instance.rewardJson))
            {
                jsonData = new JSONObject(EcpmDataMgr.instance.rewardJson, -2, false, false);
            }
            else if (getAdType().Equals(EnumClass.AdType.instl.ToString()) && !Constant.IsNullStr(EcpmDataMgr.instance.instlJson))
            {
                jsonData = new JSONObject(EcpmDataMgr.instance.instlJson, -2, false, false);
            }
            else if (getAdType().Equals(EnumClass.AdType.flow.ToString()) && !Constant.IsNullStr(EcpmDataMgr.instance.flowJson))
            {
                jsonData = new JSONObject(EcpmDataMgr.instance.flowJson, -2, false, false);
            }
            if (jsonData == null)
            {
                data = null;
            }
            else
            {
                // The string goes through JSONObject and back to text before JsonUtility maps it
                // onto EcpmGroupBean fields.
                data = JsonUtility.FromJson<EcpmGroupBean>(jsonData.ToString());
            }
        }
        if(data == null)
        {
            Debug.Log("配置文件没有找到:" + getAdType());
        }
        return this.data;
    }

    /**
     * 更新请求广告的次数
     */
    public void updateRequestNum()
    {
        // Read, increment and write on persisted storage. No day check happens here, so counts
        // keep growing until a day change is detected elsewhere.
        string key = REQUEST_NUM_KEY_PREFIX + "_" + getAdType();
        int num = SharedPreUtils.GetInstance().getInt(key, 0);
        num++;
        SharedPreUtils.GetInstance().putInt(key, num);
        Debug.Log("RequestNum:" + num + "|" + getAdType());
    }

    /**
     * 获取当前的广告的请求次数
     */
    public int getRequestNum()
    {
        string key = REQUEST_NUM_KEY_PREFIX + "_" + getAdType();
        return SharedPreUtils.GetInstance().getInt(key, 0);
    }

    /**
     * 重置每天请求次数
     */
    private void resetRequestNum()
    {
        // Clears all five known types at once, not only this instance's type.
        string key = REQUEST_NUM_KEY_PREFIX + "_" + EnumClass.AdType.reward;
        SharedPreUtils.GetInstance().putInt(key, 0);
        key = REQUEST_NUM_KEY_PREFIX + "_" + EnumClass.AdType.fullvideo;
        SharedPreUtils.GetInstance().putInt(key, 0);
        key = REQUEST_NUM_KEY_PREFIX + "_" + EnumClass.AdType.flow;
        SharedPreUtils.GetInstance().putInt(key, 0);
        key = REQUEST_NUM_KEY_PREFIX + "_" + EnumClass.AdType.splash;
        SharedPreUtils.GetInstance().putInt(key, 0);
        key = REQUEST_NUM_KEY_PREFIX + "_" + EnumClass.AdType.instl;
        SharedPreUtils.GetInstance().putInt(key, 0);
    }

    //判断是否新的一天
    public void checkDiffDate()
    {
        // A stored value that converts to 0 counts as the first run: the current time is saved and
        // no reset happens.
        long lastTime = Convert.ToInt64(SharedPreUtils.GetInstance().getString(DIFF_DAY_KEY));
        if (lastTime == 0)
        {
            SharedPreUtils.GetInstance().putString(DIFF_DAY_KEY, Constant.GetTimeStamp(true) + "");
            return;
        }
        // On a day change every type's counter is zeroed, then the stamp moves to now so the reset
        // fires once per day.
        if (Constant.IsDiffDate(Constant.GetTimeStamp(true), lastTime))
        {
            this.resetRequestNum();
            SharedPreUtils.GetInstance().putString(DIFF_DAY_KEY, Constant.GetTimeStamp(true) + "");
        }
    }

    /**
     * 判断某一个类型的广告是否第一次请求，只是第一次请求才会用第一层的数据
     */
    public bool isFirstForDay()
    {
        // Returns true on this type's first call of a day. On a day change it zeroes only this
        // type's counter and stores now, so a second call the same day returns false.
        string key = DIFF_DAY_KEY + "_" + getAdType();
        long lastTime = Convert.ToInt64(SharedPreUtils.GetInstance().getString(key));
        if (lastTime == 0)
        {
            SharedPreUtils.GetInstance().putString(key, Constant.GetTimeStamp(true) + "");
            return true;
        }
        if (Constant.IsDiffDate(Constant.GetTimeStamp(true), lastTime))
        {
            SharedPreUtils.GetInstance().putInt(REQUEST_NUM_KEY_PREFIX + "_" + getAdType(), 0);
            SharedPreUtils.GetInstance().putString(key, Constant.GetTimeStamp(true) + "");
            return true;
        }
        return false;
    }

    /**
     * 根据不同的层，进行读取不同广告组
     */
    public int getStartEcpmGroupName(int level)
    {
        if (level <= 0)
        {
            level = 1;
        }
        this.data = getData();
        if (this.data != null)
        {
            // The start index is computed before the levels check. Empty levels return 500; no
            // config returns -1.
            int startEcpmGroupIndex = getStartEcpmGroupNameIndex(level);
            if (this.data.levels == null || this.data.levels.Count == 0)
            {
                Debug.Log("ecpm group empty for level, this.data.levels is null|" + getAdType());
                return 500;
            }
            return this.getEcpmGroupName(level, startEcpmGroupIndex);
        }
        return -1;
    }

    //获取，请求广告，第一层读取的数据下标
    private int getStartEcpmGroupNameIndex(int level)
    {
        //数据下标，默认值为1
        int startEcpmGroupIndex = 1;
        if (data.start_ecpm == null || data.start_ecpm.Count == 0)
        {
            Debug.Log("this.data.start_ecpm  is null，  没有配置|" + getAdType());
        }
        else
        {
            // start_ecpm holds one 1-based group index per level, and levels past its end reuse
            // the last entry: start_ecpm [3,2] with level 5 clamps to 2 and gives index 2.
            int startEcpmLevel = level;
            if (startEcpmLevel > data.start_ecpm.Count)
            {
                startEcpmLevel = data.start_ecpm.Count;
            }
            startEcpmLevel--;
            startEcpmGroupIndex = this.data.start_ecpm[startEcpmLevel];
        }
        Debug.Log("startEcpmGroupIndex:" + startEcpmGroupIndex);
        return startEcpmGroupIndex;
    }

    private int getEcpmGroupName(int level, int startEcpmGroupIndex)
    {
        Level levelData = this.getLevelData(level);
        // The start index is 1-based and capped at the list size: with level list [100,80,50] and
        // start 5, the cap is 3 and the result is 50.
        if (startEcpmGroupIndex >= levelData.level.Count)
        {
            startEcpmGroupIndex = levelData.level.Count; 
        }
        return levelData.level[startEcpmGroupIndex - 1];
    }

    private Level getLevelData(int level)
    {
        // Levels past the end reuse the last configured level: with 2 levels, level 4 reads
        // levels[1].
        int l = level;
        if (level >= data.levels.Count)
        {
            l = data.levels.Count;
        }
        return data.levels[l - 1];
    }
    /**
     * 某些规则情况下请求失败，导致请求次数不是从第一个开始请求的
     * 此时需要向上跳转，来触发加载一波，保护高价值的广告
     * 也是从获取后台配置
     */
    public int upLayerNum(int level)
    {
        if (level <= 0)
        {
            level = 1;
        }
        this.data = getData();
        if (data != null)
        {
            // Each UpLayer holds rules of [maxRequestCount, step], and the first rule whose first
            // value is at least today's count supplies the step. Rules [[3,1],[10,2]] with count 5
            // give 2; no match or no config also gives 2.
            int num = getRequestNum();
            if(level >= data.up_layers.Count)
            {
                level = data.up_layers.Count;
            }
            UpLayer upLayer = data.up_layers[level - 1];
            for (int i = 0; i < upLayer.up_layer.Count; i++)
            {
                Layer layer = upLayer.up_layer[i];
                if(num <= layer.layer[0])
                {
                    return layer.layer[1];
                }
            }
        }

        Debug.Log("获取向上跳转层级 走默认 =2");
        return 2;
    }
    /**
     * 如果当前层没有广告可以使用，此时需要向下跳转，
     * 也是从获取后台配置
     */
    public int downLayerNum(int level)
    {
        if (level <= 0)
        {
            level = 1;
        }
        this.data = getData();
        if (data != null)
        {
            // down_layer holds one step per level, with the last entry reused for higher levels;
            // with no config the method returns 1.
            if (level >= data.down_layer.Count)
            {
                level = data.down_layer.Count;
            }
            return data.down_layer[level - 1];

        }
        Debug.Log("获取向下跳转层级 走默认 =2|" + getAdType());
        return 1;
    }

    /**
     * 获取向上跳转，某一个层级的，具体的跳转哪一个层级
     */
    public int nextUpEcpmGroupName(int level, double real_ecpm)
    {
        int index = upLayerNum(level);
        this.data = getData();
        if (data != null)
        {
            // Moves toward higher groups: with list [100,80,50] and price 50, index 2 minus a step
            // of 1 gives 80. Results below index 0 clamp to the first group.
            int realEcpmIndex = getRealEcpmIndexForLevel(level, real_ecpm);
            realEcpmIndex -= index;
            if (realEcpmIndex < 0)
            {
                realEcpmIndex = 0;
            }
            return this.getLevelData(level).level[realEcpmIndex];
        }
        Debug.Log("配置没到找到：level=" + level + ",real_ecpm=" + real_ecpm + "|" + getAdType());
        return -1;
    }

    /**
    * 获取向下跳转，某一个层级的，具体的跳转哪一个层级
    */
    public int nextDownEcpmGroupName(int level, double group_ecpm)
    {
        int index = downLayerNum(level);
        this.data = getData();
        if (data != null)
        {
            // Moves toward lower groups, clamped to the last one: list [100,80,50], price 80 and
            // step 2 give index 3, clamped to 2, so 50.
            int realEcpmIndex = getRealEcpmIndexForLevel(level, group_ecpm);
            realEcpmIndex += index;
            Level levelData = getLevelData(level);
            if (realEcpmIndex >= levelData.level.Count)
            {
                realEcpmIndex = levelData.level.Count - 1;
            }
            return levelData.level[realEcpmIndex];
        }
        Debug.LogError("配置没到找到：level=" + level + ",group_ecpm=" + group_ecpm + "|" + getAdType());
        return -1;
    }

    /**
     * 根据层级算出广告组的index
     */
    public int getRealEcpmIndexForLevel(int level, double real_ecpm)
    {
        //我们算出小于实际价格组
        Level levelData = getLevelData(level);
        // Expects the list in descending order and returns the index of the last group not below
        // the price. For [100,80,50]: 90 gives 0, 80 gives 1, 30 keeps the default 2, and 120
        // gives -1.
        int realEcpmIndex = levelData.level.Count - 1;
        //从最高的层级开始遍历，这个和顺序的编写有关
        for (int i = 0; i < levelData.level.Count; i++)
        {
            int curGroupName = levelData.level[i];
            if (curGroupName == real_ecpm)
            {
                realEcpmIndex = i;
                break;
            }
            else if (curGroupName < real_ecpm)
            {
                realEcpmIndex = i - 1;
                break;
            }
        }
        return realEcpmIndex;
    }

    //计算时间，下一次加载广告的策略
    public int nextEcpmGroupNameForTime(int level, long last_time, int last_group_name)
    {
        this.data = getData();
        if (this.data != null)
        {
            // step_times holds a pair [minElapsed, step] per level. Once minElapsed has passed
            // since last_time, in GetTimeStamp(true) units, the group moves step places toward
            // index 0 from last_group_name's position. Otherwise, or with no config, the result is
            // -1.
            if (level > data.step_times.Count)
            {
                level = data.step_times.Count;
            }
            StepTime stepTime = this.data.step_times[level - 1];
            long cTime = Constant.GetTimeStamp(true);
            long diffTime = cTime - last_time;
            Debug.Log("间隔时间：" + diffTime + "当前时间：" + cTime + "最后时间：" + last_time);
            if (diffTime >= stepTime.step_time[0])
            {
                int index = stepTime.step_time[1];
                //计算当前层级最后一次广告组，然后向下往下走多少个
                int realEcpmIndex = getRealEcpmIndexForLevel(level, last_group_name);
                Debug.Log("最后一次广告组：" + last_group_name);
                realEcpmIndex -= index;
                if (realEcpmIndex < 0)
                {
                    realEcpmIndex = 0;
                }
                Level levelData = getLevelData(level);
                Debug.Log("计算之后广告组：" + levelData.level[realEcpmIndex]);
                return levelData.level[realEcpmIndex];
            }
            return -1;
        }
        return -1;
    }
}
