/*
 * While enabled, adds a camera flash post effect to the UI camera using this object's texture,
 * curve and shader, and destroys that component again on disable.
 */
using UnityEngine;

public class PipRiverTip : MonoBehaviour
{
	[SerializeField] Texture2D m_blendTexture;
	[SerializeField] AnimationCurve m_flashCurve;
	[SerializeField] Shader m_flashShader;
	
	PostProcessCameraFlash cameraFlashComponent;


	void AddCameraFlash()
	{
		cameraFlashComponent = UICamera.instance.gameObject.AddComponent<PostProcessCameraFlash>();
		cameraFlashComponent.blendTexture = m_blendTexture;
		cameraFlashComponent.flashCurve = m_flashCurve;
		cameraFlashComponent._shader = m_flashShader;
	}

	void RemoveComponent()
	{
		Destroy(cameraFlashComponent);
	}

    void OnEnable()
    {
		AddCameraFlash();
    }

	void OnDisable()
	{
		RemoveComponent();
	}
}
