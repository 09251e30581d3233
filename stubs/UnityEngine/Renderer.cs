// Stand-in for the game engine's scripting API (UnityEngine): Renderer and MeshRenderer, holders of materials and light-probe settings.
namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		[SerializeField] internal Material[] m_Materials = new Material[0];
		[SerializeField] internal bool m_UseLightProbes;
		[SerializeField] internal Transform m_LightProbeAnchor;
		bool m_Instanced;

		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public bool useLightProbes { get => m_UseLightProbes; set => m_UseLightProbes = value; }
		public Transform lightProbeAnchor { get => m_LightProbeAnchor; set => m_LightProbeAnchor = value; }

		/// <summary>The shared material; a renderer that has none gets its own default one ("Default-Material", shader "Diffuse").</summary>
		public Material sharedMaterial
		{
			get
			{
				if (m_Materials.Length == 0 || m_Materials[0] == null)
				{
					if (m_Materials.Length == 0) m_Materials = new Material[1];
					m_Materials[0] = new Material(Shader.Find("Diffuse")) { name = "Default-Material" };
				}
				return m_Materials[0];
			}
			set
			{
				if (m_Materials.Length == 0) m_Materials = new Material[1];
				m_Materials[0] = value;
				m_Instanced = false;
			}
		}

		/// <summary>On first use, replaces the shared material with a copy of its own (like the engine), so changes stay on this renderer.</summary>
		public Material material
		{
			get
			{
				if (!m_Instanced)
				{
					Material shared = sharedMaterial;
					m_Materials[0] = Instance(shared);
					m_Instanced = true;
				}
				return m_Materials[0];
			}
			set
			{
				if (m_Materials.Length == 0) m_Materials = new Material[1];
				m_Materials[0] = value;
				m_Instanced = true;
			}
		}

		static Material Instance(Material m) => new Material(m) { name = m.name + " (Instance)" };
	}

	public class MeshRenderer : Renderer { }
}
