using UnityEngine;

namespace OscillatoryPhysics
{
    public class Pendulum
    {
        bool _debug = false;

        Vector2 _hookedPosition; // Последняя точка крепления объекта        
        float _minSwingSpeed = 1f; // Минимальная сила перцепления
        float _maxSwingSpeed = 8f; // Максимальная сила перцепления

        public Pendulum(float minSwingSpeed, float maxSwingSpeed)
        {
            _minSwingSpeed = minSwingSpeed;
            _maxSwingSpeed = maxSwingSpeed;
        }

        public void SetMinSpeed(float value)
        {
            _minSwingSpeed = value;
        }
        public void SetMaxSpeed(float value)
        {
            _maxSwingSpeed = value;
        }
        
        /// <summary>
        /// Hook to another
        /// Перецепляет маятник на другую опорную точку
        /// </summary>
        /// <param name="inputVelocity"> Вектор скорости текущего маятника </param>
        /// <param name="inputCurrentPosition"> Текущая позиция по мировым координатам </param>
        /// <param name="inputAnchorPosition"> Координаты опорной точки </param>
        /// <returns></returns>
        public Vector2 HookTo(Vector2 inputVelocity, Vector2 inputCurrentPosition,  Vector2 inputAnchorPosition) 
        {
            // находим предыдщий вектор направления от объекта до опоры     
            Vector2 prevAnchorDirection = (_hookedPosition - inputCurrentPosition).normalized;
            // напрвление от текущего положения и до новой опорной точки    
            Vector2 currAnchorDirection = (inputAnchorPosition - inputCurrentPosition).normalized;
            // передаем скорость объекту
            Vector2 currVelocity = inputVelocity;
            // подбираем угол между предыдущим и текущим направлением
            float angleBetweenAnchors = Vector2.Angle( prevAnchorDirection, currAnchorDirection);
            // получаем длину предыдущей скорости
            float prevSpeed = Vector2.SqrMagnitude(currVelocity);
            // резултат умножения становится равным -1 для крючка справа и 1 для крючка слева
            float pendulumSideDirection = 1f;
            if (prevAnchorDirection.x < currAnchorDirection.x)
                pendulumSideDirection *= -1f;
            if (_debug) Debug.DrawLine(inputCurrentPosition, currVelocity, Color.magenta, 100);
            if (_debug) Debug.Log("Angle prev achor and velocity = " + Vector2.Angle(prevAnchorDirection, inputVelocity));
            if (_debug) Debug.Log("Prev speed = " + prevSpeed);
            if (_debug) Debug.Log("Prev velo vector = " + inputVelocity);
            if (_debug) Debug.Log("Prev speed magnituded = " + (Vector3.Normalize(inputVelocity) * inputVelocity.normalized.magnitude));
            if (_debug) Debug.Log("Angle between anchors = " + angleBetweenAnchors);
            // высчитываем касательное направление к новой опорной точке
            Vector2 tangentCurrentVelocity = new Vector2(-currAnchorDirection.y, currAnchorDirection.x);
            // ограничение предыдущей скорости скорости
            float speed = Mathf.Sqrt(Mathf.Clamp(prevSpeed, _minSwingSpeed * _minSwingSpeed, _maxSwingSpeed * _maxSwingSpeed));
            // получаем нашу будущую скорость
            Vector2 speedFromSwing = tangentCurrentVelocity * pendulumSideDirection * speed;
            _hookedPosition = inputAnchorPosition;
            if (_debug) Debug.Log("Angle curr achor and velocity = " + Vector2.Angle(currAnchorDirection, inputVelocity));
            if (_debug) Debug.Log("New speed = " + Vector2.SqrMagnitude(speedFromSwing));
            if (_debug) Debug.DrawLine( inputCurrentPosition, inputVelocity, Color.yellow, 100);
            return speedFromSwing;
        }
    } 
}
