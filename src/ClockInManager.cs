/*
 * Builds a list of 20 distinct random names with random check-in times of day, and gives date
 * helpers for a check-in period. Names come from a text resource split by line, and the times
 * depend on the current clock, with 05:00 to 10:30 as the window. clockInData must be set before
 * IsLastDay is called, since that method reads its date range.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ClockInData{
    public int issue;
    public int status ;
    public string date;
    public int amount;
    public int applicants;
    public int punch;//打卡
    public int eliminate;
    public ClockInData() { }
}


public class ClockInName{
    public string clockInname;
    public string clockInTime;
    public int clockInStage;
    public ClockInName() { }
}
public class ClockInManager{
    static ClockInManager instance;
    public List<ClockInName> nameList = new List<ClockInName>();

    int smallLimitHour=5;
    int maxLimitHour=10;
    int maxLimitMinute = 30;


    public static ClockInManager GetInstance() {
        if (instance == null) {
            instance = new ClockInManager();
        }
        return instance;  
    }

    //initnameData
    public ClockInData clockInData;
    public void InitData() {
        TextAsset data = Resources.Load<TextAsset>("Data/name");
        string[] nameData = data.text.Split('\n');

        int curHour = System.DateTime.Now.Hour;
        int curMinute= System.DateTime.Now.Minute;

        bool isContains = false;
        // Keeps drawing random lines until 20 distinct names are held, so the resource needs at
        // least 20 distinct lines; names already in the list count toward the 20.
        while (nameList.Count < 20)
        {
            string currName = nameData[UnityEngine.Random.Range(0, nameData.Length)];

            isContains = false;
            for (int i = 0; i < nameList.Count; i++)
            {
                if (currName == nameList[i].clockInname) {
                    isContains = true;
                    break;
                }
            }
            if (!isContains) {
                ClockInName cName=new ClockInName();
                cName.clockInname = currName;
                cName.clockInTime = GetCurDayTime(curHour, curMinute);
                nameList.Add(cName);
            }
        }

    }

    //当前時間是不是在0—5點之間
    public bool IsSectionBefore() {
        int curHour = System.DateTime.Now.Hour;
        // True for hours 0 through 4 only; any time in hour 5 is already outside.
        if (curHour < smallLimitHour)
        {
            return true;
        }
        return false;
    }

    //is In Section
    public bool IsSection(int curHour, int curMinute) {
        // True from 06:00 to 10:29; any time in hour 5 gives false.
        if (curHour > smallLimitHour)
        {

            if (( (curHour == maxLimitHour && curMinute < maxLimitMinute)
            || (curHour < maxLimitHour)))
            { 
                return true;
            }
        }
        return false;
    }

    //random name statge
    public string GetCurDayTime(int curHour, int curMinute) {
     
        
        int randomHour = smallLimitHour;
        int randomMinute = 0;
        
        // At 08:20 the hour is 5 to 7 and the minute 0 to 20, so a result like 06:14 is earlier
        // than now; after 10:30 the hour is 5 to 10; before 06:00 neither branch runs and the
        // result is 05:00.
        if (IsSection(curHour, curMinute))
        {//< 10h
           
            randomHour = UnityEngine.Random.Range(smallLimitHour, curHour);
            randomMinute = UnityEngine.Random.Range(0, curMinute+1);
        }
        else if ((curHour == maxLimitHour && curMinute >= maxLimitMinute) || (curHour > maxLimitHour)) {
         
            randomHour = UnityEngine.Random.Range(smallLimitHour, maxLimitHour+1);
            randomMinute = UnityEngine.Random.Range(0, curMinute + 1);
        }
        
        string time = string.Format("{0:D2}:{1:D2}", randomHour, randomMinute);
        return time;
    
    }
    public string GetCurStageTime(int month,int day) {
        // The upper day is excluded: month 3 and day 7, called on the 12th, give 03/07 through
        // 03/11.
        int randomDay = UnityEngine.Random.Range(day, System.DateTime.Now.Day);

        // Month and day are zero-padded to two digits.
        string time = month < 10 ? string.Format("{0}/{1}", "0" + month, randomDay < 10 ? "0" + randomDay: randomDay.ToString()) :
            string.Format("{0}/{1}", month, randomDay < 10 ? "0" + randomDay : randomDay.ToString());
        return time;

    }

    public bool IsLastDay() {
        // Expects a date like 03/01~03/07 and reads the part after the tilde as month/day; that
        // example counts as the last day only on March 7.
        string[] time= clockInData.date.Split('~');
        int currMonth= int.Parse((time[1].Split('/')[0]));
        int currDay= int.Parse((time[1].Split('/')[1]));

        if (currMonth == System.DateTime.Now.Month)
        {
            if (currDay == System.DateTime.Now.Day)
            {
                return true;
            }
        }
        return false;

    }


    public void AddClockInName(ClockInName clockInName) {
        nameList.Add(clockInName);
    }
}
