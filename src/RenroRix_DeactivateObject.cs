/*
 * Runs once in Awake and either hides or destroys the whole object or only its MeshRenderer,
 * depending on _what. The _destroy flag picks destroying over disabling.
 */
using UnityEngine;

public class RenroRix_DeactivateObject : MonoBehaviour
{
    public enum _whatEnum
    {
        GameObject,
        Renderer
    }

    public bool _destroy;
    public _whatEnum _what;

    private void Awake()
    {
        // With _destroy set, the chosen part is destroyed instead of hidden.
        if (_what == _whatEnum.GameObject)
        {
            Go();
        }
        if (_what == _whatEnum.Renderer)
        {
            Rend();
        }
    }

    void Go()
    {
        if (_destroy)
            Destroy(gameObject);
        else
            gameObject.SetActive(false);
    }
    void Rend()
    {
        // Only a MeshRenderer on this same object is affected. Other renderer types and renderers
        // on child objects are not looked for.
        if (_destroy)
            Destroy(gameObject.GetComponent<MeshRenderer>());
        else
            gameObject.GetComponent<MeshRenderer>().enabled = false;
    }
}
