// Stands in for the Live2D runtime's Live2DModelUnity: a model that keeps its moc data, textures,
// matrix and parameter values and draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace live2d
{
    public class Live2DModelUnity
    {
        private byte[] mocData;
        private Dictionary<int, Texture2D> textures = new Dictionary<int, Texture2D>();
        private Dictionary<string, float> paramValues = new Dictionary<string, float>();
        private Matrix4x4 matrix;

        public static Live2DModelUnity loadModel(byte[] buf)
        {
            Live2DModelUnity model = new Live2DModelUnity();
            model.mocData = buf;
            return model;
        }

        public void setTexture(int no, Texture2D texture)
        {
            textures[no] = texture;
        }

        // The moc data is not decoded, so the canvas has no known width.
        public float getCanvasWidth()
        {
            return 0f;
        }

        public void setMatrix(Matrix4x4 m)
        {
            matrix = m;
        }

        public void setParamFloat(string paramID, float value)
        {
            paramValues[paramID] = value;
        }

        public float getParamFloat(string paramID)
        {
            float v;
            paramValues.TryGetValue(paramID, out v);
            return v;
        }

        // Always 0, the runtime's "draw mesh now" mode: the model is drawn when the camera
        // renders (OnRenderObject calls draw()).
        public int getRenderMode()
        {
            return 0;
        }

        public void update()
        {
        }

        public void draw()
        {
        }
    }
}
