// Stands in for the Live2D framework's L2DExpressionMotion: reads an expression (.exp.json:
// "params": [{"id", "val", "def", "calc": "add" | "mult" | "set"}]) and applies it to a model
// with a weight.
using System.Collections.Generic;
using System.Text.Json;
using live2d;

namespace live2d.framework
{
    /// <summary>
    /// loadJson stores each params entry as an offset, a factor or a target, taken relative to its
    /// def value, and updateParamExe blends these into the model's current values by the weight.
    /// </summary>
    public class L2DExpressionMotion
    {
        private const int CalcAdd = 0;
        private const int CalcMult = 1;
        private const int CalcSet = 2;

        private List<(string id, float value, int calc)> paramList = new List<(string id, float value, int calc)>();

        public static L2DExpressionMotion loadJson(byte[] buf)
        {
            L2DExpressionMotion expression = new L2DExpressionMotion();
            using (JsonDocument doc = JsonDocument.Parse(buf))
            {
                JsonElement list;
                // This stub reads only "params" and has no fades, unlike the Live2D framework,
                // which also reads the "fade_in" and "fade_out" times.
                if (!doc.RootElement.TryGetProperty("params", out list))
                    return expression;
                foreach (JsonElement p in list.EnumerateArray())
                {
                    string id = p.GetProperty("id").GetString();
                    float val = p.GetProperty("val").GetSingle();
                    string calc = "add";
                    JsonElement e;
                    if (p.TryGetProperty("calc", out e))
                        calc = e.GetString();
                    if (calc == "mult")
                    {
                        float def = p.TryGetProperty("def", out e) ? e.GetSingle() : 1f;
                        if (def == 0f)
                            def = 1f;
                        expression.paramList.Add((id, val / def, CalcMult));
                    }
                    else if (calc == "set")
                    {
                        expression.paramList.Add((id, val, CalcSet));
                    }
                    else
                    {
                        float def = p.TryGetProperty("def", out e) ? e.GetSingle() : 0f;
                        expression.paramList.Add((id, val - def, CalcAdd));
                    }
                }
            }
            return expression;
        }

        public void updateParamExe(Live2DModelUnity model, long timeMSec, float weight, object motionQueueEnt)
        {
            foreach ((string id, float value, int calc) p in paramList)
            {
                float current = model.getParamFloat(p.id);
                if (p.calc == CalcAdd)
                    model.setParamFloat(p.id, current + p.value * weight);
                else if (p.calc == CalcMult)
                    model.setParamFloat(p.id, current * (1f + (p.value - 1f) * weight));
                else
                    model.setParamFloat(p.id, current * (1f - weight) + p.value * weight);
            }
        }
    }
}
