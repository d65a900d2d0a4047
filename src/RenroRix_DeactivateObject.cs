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
        // With _destroy set, both choices destroy the whole object.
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
        if (_destroy)
            Destroy(gameObject);
        else
            gameObject.GetComponent<MeshRenderer>().enabled = false;
    }
}
