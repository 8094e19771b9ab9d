// Stand-in for the base class of the standard image effects: a material made once from the
// effect's shader.
namespace UnityEngine
{
	public class ImageEffectBase : MonoBehaviour
	{
		public Shader shader;
		Material createdMaterial;

		protected Material material
		{
			get
			{
				if (createdMaterial == null)
					createdMaterial = new Material(shader);
				return createdMaterial;
			}
		}
	}
}
