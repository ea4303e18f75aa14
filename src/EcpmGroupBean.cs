using System;
using System.Collections.Generic;

/// <summary>
/// One ad type's tier config as the game's server sends it; lists are indexed by player level.
/// </summary>
[Serializable]
public class EcpmGroupBean
{
    public List<Level> levels;
    public List<int> start_ecpm;
    public List<UpLayer> up_layers;
    public List<int> down_layer;
    public List<StepTime> step_times;
}

//某一等级的广告组，从高到低
[Serializable]
public class Level
{
    public List<int> level;
}

[Serializable]
public class UpLayer
{
    public List<Layer> up_layer;
}

//[请求次数上限, 向上跳转层数]
[Serializable]
public class Layer
{
    public List<int> layer;
}

//[间隔秒数, 向上跳转层数]
[Serializable]
public class StepTime
{
    public List<int> step_time;
}
