using UnityEngine;
using UnityEngine.UI;       // для работы с UI компонентами, кнопками, текстом

public class InputManager : MonoBehaviour
{
    // Реализация пример низкочастотного фильтра ввода,
    // Используется для "сглаживания" поворота рулевого колеса от акселерометра

    float lowPassValue;

    float LowPassFilterFactor;
    float AccelerometerUpdateInterval = 1.0f / 60.0f;
    float LowPassKernelWidthInSeconds = 0.1f;


    public bool Accelerate
    {
        get;
        set;
    }

    public bool Brake
    {
        get;
        set;
    }

    public bool HandBrake
    {
        get;
        set;
    }

    public float Steer
    {
        get;
        set;
    }

    public float AccelerateF
    {
        get
        {
            // Brake wins when both inputs are held.
            if (Brake)
            {
                return -1f;
            }
            else if (Accelerate)
            {
                return 1f;
            }
            return 0f;
        }
    }

    void Start()
    {
        // (1/60) / 0.1 gives about 0.167, so each frame closes about a sixth of the gap to the new
        // reading.
        LowPassFilterFactor = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;
        // Seeding with the current reading avoids a sweep from zero on the first frame.
        lowPassValue = Input.acceleration.x;
    }

    // Update is called once per frame
    void Update()
    {
        lowPassValue = Mathf.Lerp(lowPassValue, Input.acceleration.x, LowPassFilterFactor);
        Steer = lowPassValue;
    }
}
