using UnityEngine;

public class HarmonicPendulumTest
{
    // позиция точки привязки нашего маятника к плоскости
    Vector2 _pivot;
    // точка, соответствующая началу отсчета нашего маятника
    Vector2 _startPos;
    // длина маятника
    float _length;
    // текущий угол на котором находится маятник
    float _currentAngle;
    // стартовый угол относительно которого будет происходить расчет маятника
    float _startAngle;
    // что бы не путаться, пускай это будет наше ограничение
    float _limitAngle;
    // угловая скорость, или же прирост скорости маятника от ускорения
    float _angularVelocity;
    // угловое ускорение, или же скорость изменения скорости
    float _angularAcceleration;
    // флаг, который отображает, производились ли расчеты параметров маятника
    // если в данной точки пути были расчёты, то флаг становится истинным
    bool _recalculated;
    float _previousAngle;
    Vector2 _previousPosition;
    Vector2 _currentPosition;
    // необходимо для определения направления расчётов: в какую часть амплитуды двигается маятник
    // левую или правую
    int _swingTact;

    /// <summary>
    /// The speed of movements.
    /// Скорость движений
    /// </summary>
    public float speed = 0.1f;
    /// <summary>
    /// The speed of recalculations for logical parts.
    /// Скорость движений при необходимости рассчитать логическую часть для движения
    /// </summary>
    public float recalculationSpeed = 1f;
    /// <summary>
    ///  Damping of movements.
    /// Затухание движений.
    /// </summary>
    public float damping = 1f;
    /// <summary>
    /// Процент движения маятника от амплитуды, на котором маятник останавливается для последующей рассчета.
    /// </summary>
    public float percentThreshold = 30f;
    public float recalculationAngle = 4f;

    private float _minStartAngleLimit = 4f;

    /// <param name="limitAngle"> Ограничение угла по амплитуде маятника </param>
    public HarmonicPendulumTest(float limitAngle)
    {
        _limitAngle = limitAngle;
    }

    /// <summary>
    /// Установка точки отсчета для вычисления параметров маятника
    /// </summary>
    public void SetPendulumPosition(Vector2 startPosition) 
    {
        _startPos = startPosition;
    }

    /// <summary>
    /// Установка опорной точки, относительно которой будет двигаться наш маятник
    /// </summary>
    public void SetPivotPosition(Vector2 pivotPosition)
    {
        _pivot = pivotPosition;
    }

    public float GetAcceleration()
    {
        return _angularAcceleration;
    }

    public float GetVelocity()
    {
        return _angularVelocity;
    }

    /// <summary>
    /// Запуск расчётов для маятника
    /// </summary>
    public void CalculateInputValues()
    {
        // направление, откуда пришел маятник
        Vector2 vector0 = (_pivot - _startPos).normalized;
        // точка, на которую смотрит маятник
        Vector2 target = new Vector2(_pivot.x, _pivot.y - 1);
        // вектор направления на цель
        Vector2 vector1 = (_pivot - target).normalized;
        // длина маятника
        _length = Mathf.Sqrt(Vector2.SqrMagnitude(_pivot - _startPos));
        // текущий угол
        _currentAngle = Vector2.Angle(vector0, vector1);
        // слишком малый стартовый угол заменяем фиксированным значением
        if ((_currentAngle <= _minStartAngleLimit && _currentAngle >= 0) || (_currentAngle >= -_minStartAngleLimit && _currentAngle <= 0))
            _currentAngle = 2f;

        if (_startPos.x > _pivot.x)
            _currentAngle *= -1f;

        _startAngle = _currentAngle;
        _angularAcceleration = 0f;
        _angularVelocity = 0f;
        _recalculated = false;
        _currentPosition = _startPos;
        _previousPosition = _currentPosition;

        float currentPercent = _startAngle / _limitAngle * 100f;

        if (currentPercent < 100f)
        {
            int maxSwingTact = Mathf.FloorToInt(100 / percentThreshold);

            for (int i = 1; i <= maxSwingTact; i ++)
            {   
                // определение стартового угла. Округляем процент стартового
                // угла вверх до ближайшего порога percentThreshold
                float percent = 0f;
                percent = percentThreshold * i;
                if (currentPercent < percent)
                {
                    _swingTact = i;
                    float unknownAngle = percent / 100f * _limitAngle; // неизвестный угол

                    if (_currentPosition.x <= _previousPosition.x && _currentPosition.x > _pivot.x && _previousPosition.x > _pivot.x)
                        RecalculateAngle(-unknownAngle, _currentAngle);
                    else
                        RecalculateAngle(unknownAngle, _currentAngle); // рассчитываем проделанный путь до такого угла
                    _swingTact = 1;

                    _startAngle = unknownAngle;
                    break;
                }
            }
        }
    }

    public Vector2 Move(float timeDelta)
    {
        if (Mathf.Abs(_currentAngle) >= Mathf.Abs(_startAngle) - 15f)
        {
            float currentPercent = _startAngle / _limitAngle * 100f;

            int maxSwingTact = Mathf.FloorToInt(100 / percentThreshold);
            for (int i = 1; i <= maxSwingTact; i++)
            {
                float percent = percentThreshold * i;
                if (currentPercent < percent)
                {
                    _recalculated = false;
                    break;
                } 
            }

        } 
        if ((_currentAngle < recalculationAngle && _currentAngle > -recalculationAngle) && _recalculated == false)
        {
            // процент на котором был обнаружен маятник от его амплитуды
            float currentPercent = _startAngle / _limitAngle * 100f;
            if (currentPercent > 100f)
            {
                _currentAngle = 1f;
                RecalculateAngle(_limitAngle, 1f);
                _startAngle = _limitAngle;
            }
            else
            {
                // округление до ближайшего порога по текущему маятнику для определения текущего угла
                int maxSwingTact = Mathf.FloorToInt(100 / percentThreshold);
                for (int i = 1; i <= maxSwingTact; i ++)
                {
                    
                    // определение стартового угла. Округляем процент стартового
                    // угла вверх до ближайшего порога percentThreshold
                    float percent = 0f;
                    percent = percentThreshold * i;
                    if (currentPercent < percent)
                    {
                        _swingTact = i;
                        float angle = percent / 100f * _limitAngle;

                        if (_currentPosition.x <= _previousPosition.x && _currentPosition.x > _pivot.x && _previousPosition.x > _pivot.x)
                            RecalculateAngle(-angle, _currentAngle);
                        else
                            RecalculateAngle(angle, _currentAngle); // рассчитываем проделанный путь до такого угла

                        _startAngle = angle;
                        break;
                    }
                }
            }
            
        }
        // рассчитываем силу гравитации и ускорения для маятника
        float sin = Mathf.Sin(_currentAngle * Mathf.Deg2Rad);
        _previousAngle = _currentAngle;
        // ускорение падения умноженное на синус текущего угла
        _angularAcceleration = Physics.gravity.y / _length * sin; // сила гравитации для маятника
        // прирост угловой скорости 
        _angularVelocity += _angularAcceleration;
        _currentAngle += _angularVelocity * speed * timeDelta;    
        // снижение скорости
        _angularVelocity *= damping;
        // координаты х и у для текущей точки
        float x = _pivot.x + _length * Mathf.Sin(-_currentAngle * Mathf.Deg2Rad);
        float y = _pivot.y - _length * Mathf.Cos(_currentAngle * Mathf.Deg2Rad);
        _previousPosition = _currentPosition;
        _currentPosition = new Vector2(x, y);
        
        return new Vector2(x, y);
    }
    public void Dispose()
    {
        speed = 0f;
        damping = 0f;
    }
    
    void RecalculateAngle(float startAngle, float desiredAngle)
    {
        float angle = startAngle;
        float angularAcceleration = 0f;
        float angularVelocity = 0f;
        if (angle < 0f)
        {
            while (angle < desiredAngle)
            {
                float sin = Mathf.Sin(angle * Mathf.Deg2Rad);
                angularAcceleration = Physics.gravity.y / _length * sin;
                angularVelocity += angularAcceleration;                
                angle += angularVelocity * recalculationSpeed;

            }
        }
        else 
        {
            while(angle > desiredAngle)
            {
                float sin = Mathf.Sin(angle * Mathf.Deg2Rad);
                angularAcceleration = Physics.gravity.y / _length * sin;
                angularVelocity += angularAcceleration;
                angle += angularVelocity * recalculationSpeed;
            }
        }
        // сохраняем рассчитанные значения
        _angularAcceleration = angularAcceleration;
        _angularVelocity = angularVelocity; 
        _currentAngle = angle; 
        _recalculated = true;           
    }     
}
