/*
 * Holds a surface material as three RGB triples, for ambient, diffuse and specular light, plus a
 * shininess value, all stored as plain floats. A new instance starts with the same colour values
 * as the Bronze preset. The static factory builds a fresh default instance and then overwrites its
 * three colour triples through SetAmbient, SetDiffuse and SetSpecular, chosen by a MaterialName.
 * Shininess is never touched by the factory, so it keeps the constructor's value. Each factory
 * call returns a new object, so changing one returned material leaves other results unchanged.
 */
using System;

namespace RhinoEmboss.Kernel.OpenGL
{
  public class OpenGLMaterial
  {
    #region Members

    /// <summary>
    /// Ambient channels, read and written through AmbientR, AmbientG and AmbientB; the constructor
    /// assigns them, so the float default of zero is replaced before any caller sees the object.
    /// </summary>
    float m_ambientR;
    float m_ambientG;
    float m_ambientB;

    /// <summary>
    /// Diffuse channels; SetDiffuse is the usual way all three are replaced together.
    /// </summary>
    float m_diffuseR;
    float m_diffuseG;
    float m_diffuseB;

    /// <summary>
    /// Specular channels; like the other triples, they are stored exactly as given.
    /// </summary>
    float m_specularR;
    float m_specularG;
    float m_specularB;

    /// <summary>
    /// Specular exponent; only the constructor assigns it within this class, so every preset from
    /// GetOpenGLMaterial reports 25.6 until a caller sets Shininess.
    /// </summary>
    float m_shininess;

    #endregion

    #region Properties

    /// <summary>
    /// Each channel property is a bare pass-through with no clamping or validation, so negative
    /// values, values above 1, or NaN are kept as passed.
    /// </summary>
    public float AmbientR
    {
      get { return m_ambientR; }
      set { m_ambientR = value; }
    }

    public float AmbientG
    {
      get { return m_ambientG; }
      set { m_ambientG = value; }
    }

    public float AmbientB
    {
      get { return m_ambientB; }
      set { m_ambientB = value; }
    }

    public float DiffuseR
    {
      get { return m_diffuseR; }
      set { m_diffuseR = value; }
    }

    public float DiffuseG
    {
      get { return m_diffuseG; }
      set { m_diffuseG = value; }
    }

    public float DiffuseB
    {
      get { return m_diffuseB; }
      set { m_diffuseB = value; }
    }

    public float SpecularR
    {
      get { return m_specularR; }
      set { m_specularR = value; }
    }

    public float SpecularG
    {
      get { return m_specularG; }
      set { m_specularG = value; }
    }

    public float SpecularB
    {
      get { return m_specularB; }
      set { m_specularB = value; }
    }

    public float Shininess
    {
      get { return m_shininess; }
      set { m_shininess = value; }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// GetOpenGLMaterial depends on this constructor for Shininess, because its cases replace only
    /// the three colour triples.
    /// </summary>
    public OpenGLMaterial()
    {
      // Initialize with bronze
      SetAmbient(0.2125f, 0.1275f, 0.054f);
      SetDiffuse(0.714f, 0.4284f, 0.18144f);
      SetSpecular(0.393548f, 0.271906f, 0.166721f);

      Shininess = 25.6f;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Builds a default instance, then sets ambient, diffuse and specular in that order for the
    /// named preset. For example, Chrome gives every channel 0.25 ambient, 0.4 diffuse and 0.774597
    /// specular, while Shininess stays 25.6.
    /// </summary>
    static public OpenGLMaterial GetOpenGLMaterial(MaterialName name)
    {
      OpenGLMaterial material = new OpenGLMaterial();

      switch (name)
      {
        case MaterialName.Brass:
          material.SetAmbient(0.329412f, 0.223529f, 0.027451f);
          material.SetDiffuse(0.780392f, 0.568627f, 0.113725f);
          material.SetSpecular(0.992157f, 0.941176f, 0.807843f);
          break;

        // Reapplies the constructor's values, so the Bronze result matches a freshly constructed
        // material.
        case MaterialName.Bronze:
          material.SetAmbient(0.2125f, 0.1275f, 0.054f);
          material.SetDiffuse(0.714f, 0.4284f, 0.18144f);
          material.SetSpecular(0.393548f, 0.271906f, 0.166721f);
          break;

        case MaterialName.Chrome:
          material.SetAmbient(0.25f, 0.25f, 0.25f);
          material.SetDiffuse(0.4f, 0.4f, 0.4f);          
          material.SetSpecular(0.774597f, 0.774597f, 0.774597f);
          break;

        case MaterialName.Copper:
          material.SetAmbient(0.19125f, 0.0735f, 0.0225f);
          material.SetDiffuse(0.7038f, 0.27048f, 0.0828f);
          material.SetSpecular(0.256777f, 0.137622f, 0.086014f);
          break;

        case MaterialName.Emerald:
          material.SetAmbient(0.0215f, 0.1745f, 0.0215f);
          material.SetDiffuse(0.07568f, 0.61424f, 0.07568f);          
          material.SetSpecular(0.633f, 0.727811f, 0.633f);
          break;

        case MaterialName.Gold:
          material.SetAmbient(0.24725f, 0.1995f, 0.0745f);
          material.SetDiffuse(0.75164f, 0.60648f, 0.22648f);
          material.SetSpecular(0.628281f, 0.555802f, 0.366065f);
          break;

        case MaterialName.Jade:
          material.SetAmbient(0.135f, 0.2225f, 0.1575f);
          material.SetDiffuse(0.54f, 0.89f, 0.63f);
          material.SetSpecular(0.316228f, 0.316228f, 0.316228f);
          break;

        case MaterialName.Obsidian:
          material.SetAmbient(0.05375f, 0.05f, 0.06625f);
          material.SetDiffuse(0.18275f, 0.17f, 0.22525f);
          material.SetSpecular(0.332741f, 0.328634f, 0.346435f);
          break;

        case MaterialName.Pearl:
          material.SetAmbient(0.25f, 0.20725f, 0.20725f);
          material.SetDiffuse(1f, 0.829f, 0.829f);
          material.SetSpecular(0.296648f, 0.296648f, 0.296648f);
          break;

        case MaterialName.PlasticBlack:
          material.SetAmbient(0f, 0f, 0f);
          material.SetDiffuse(0.01f, 0.01f, 0.01f);
          material.SetSpecular(0.5f, 0.5f, 0.5f);
          break;

        // PlasticCyan is the only plastic preset here whose ambient triple is not all zero.
        case MaterialName.PlasticCyan:
          material.SetAmbient(0f, 0.1f, 0.06f);
          material.SetDiffuse(0f, 0.5098039f, 0.5098039f);
          material.SetSpecular(0.50196075f, 0.50196075f, 0.50196075f);
          break;

        case MaterialName.PlasticGreen:
          material.SetAmbient(0f, 0f, 0f);
          material.SetDiffuse(0.1f, 0.35f, 0.1f);
          material.SetSpecular(0.45f, 0.55f, 0.45f);
          break;

        case MaterialName.PlasticRed:
          material.SetAmbient(0f, 0f, 0f);
          material.SetDiffuse(0.5f, 0f, 0f);
          material.SetSpecular(0.7f, 0.6f, 0.6f);
          break;

        case MaterialName.PlasticWhite:
          material.SetAmbient(0f, 0f, 0f);
          material.SetDiffuse(0.55f, 0.55f, 0.55f);
          material.SetSpecular(0.7f, 0.7f, 0.7f);
          break;

        case MaterialName.PlasticYellow:
          material.SetAmbient(0f, 0f, 0f);
          material.SetDiffuse(0.5f, 0.5f, 0f);
          material.SetSpecular(0.6f, 0.6f, 0.5f);
          break;

        case MaterialName.RubberBlack:
          material.SetAmbient(0.02f, 0.02f, 0.02f);
          material.SetDiffuse(0.01f, 0.01f, 0.01f);
          material.SetSpecular(0.4f, 0.4f, 0.4f);
          break;

        case MaterialName.RubberCyan:
          material.SetAmbient(0f, 0.05f, 0.05f);
          material.SetDiffuse(0.4f, 0.5f, 0.5f);
          material.SetSpecular(0.04f, 0.7f, 0.7f);
          break;

        case MaterialName.RubberGreen:
          material.SetAmbient(0f, 0.05f, 0f);
          material.SetDiffuse(0.4f, 0.5f, 0.4f);
          material.SetSpecular(0.04f, 0.7f, 0.04f);
          break;

        case MaterialName.RubberRed:
          material.SetAmbient(0.05f, 0f, 0f);
          material.SetDiffuse(0.5f, 0.4f, 0.4f);
          material.SetSpecular(0.7f, 0.04f, 0.04f);
          break;

        case MaterialName.RubberWhite:
          material.SetAmbient(0.05f, 0.05f, 0.05f);
          material.SetDiffuse(0.5f, 0.5f, 0.5f);
          material.SetSpecular(0.7f, 0.7f, 0.7f);
          break;

        case MaterialName.RubberYellow:
          material.SetAmbient(0.05f, 0.05f, 0f);
          material.SetDiffuse(0.5f, 0.5f, 0.4f);
          material.SetSpecular(0.7f, 0.7f, 0.04f);
          break;

        case MaterialName.Ruby:
          material.SetAmbient(0.1745f, 0.01175f, 0.01175f);
          material.SetDiffuse(0.61424f, 0.04136f, 0.04136f);
          material.SetSpecular(0.727811f, 0.626959f, 0.626959f);
          break;

        case MaterialName.Silver:
          material.SetAmbient(0.19225f, 0.19225f, 0.19225f);
          material.SetDiffuse(0.50754f, 0.50754f, 0.50754f);
          material.SetSpecular(0.508273f, 0.508273f, 0.508273f);
          break;

        case MaterialName.Turquoise:
          material.SetAmbient(0.1f, 0.18725f, 0.1745f);
          material.SetDiffuse(0.396f, 0.74151f, 0.69102f);
          material.SetSpecular(0.297254f, 0.30829f, 0.306678f);
          break;

        // Any MaterialName value without a case, such as an undefined integer cast to the enum,
        // throws instead of falling back to the constructor's bronze values; the exception carries
        // no parameter name or message.
        default:
          throw new ArgumentOutOfRangeException();
      }
      return material;
    }
    /// <summary>
    /// Replaces all three ambient channels in one call, in r, g, b order, with no range checks.
    /// </summary>
    public void SetAmbient(float r, float g, float b)
    {
      AmbientR = r;
      AmbientG = g;
      AmbientB = b;
    }

    /// <summary>
    /// Sets all three diffuse channels the same way as SetAmbient; partial updates need the
    /// individual properties instead.
    /// </summary>
    public void SetDiffuse(float r, float g, float b)
    {
      DiffuseR = r;
      DiffuseG = g;
      DiffuseB = b;
    }

    /// <summary>
    /// Sets all three specular channels; it does not change Shininess, which must be set
    /// separately.
    /// </summary>
    public void SetSpecular(float r, float g, float b)
    {
      SpecularR = r;
      SpecularG = g;
      SpecularB = b;
    }
    #endregion
  }
}
