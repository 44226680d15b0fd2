/*
 * Scrolls a layer of background objects for a side-scrolling view: Start gathers every child
 * BGObject into _placedObjects and records the largest local x as the wrap-around offset.
 * InitObject must run after Start, because it gives each gathered object a sprite chosen by layer
 * level and object name. MoveObjects then shifts them all left and sends any object that leaves
 * the left edge back to the right.
 */
using UnityEngine;
using System.Collections.Generic;

public class BGController : MonoBehaviour
{
    public int _layerLv;

    public List<BGObject> _objects;
    public float _moveSpeed;

    public List<BGObject> _placedObjects;
    /// <summary>
    /// Adds to _placedObjects rather than replacing it, so the list must already exist; objects
    /// placed in the Inspector stay in it too.
    /// </summary>
    void Start()
    {
        var bgObj = gameObject.GetComponentsInChildren<BGObject>();
        if (bgObj != null)
        {
            for (int i = 0; i < bgObj.Length; i++)
            {
                if (bgObj[i].transform.localPosition.x > _testLastPos)
                {
                    _testLastPos = bgObj[i].transform.localPosition.x;
                }
                _placedObjects.Add(bgObj[i]);
            }
        }
    }

    public void InitObject()
    {
        for (int i = 0; i < _placedObjects.Count; i++)
        {
            _placedObjects[i].InitObject(BackgroundManager.Instance.GetStageSprite(_layerLv, _placedObjects[i].gameObject.name));
        }
    }

    public void MoveObjects(float pos)
    {
        // Layers with a smaller _moveSpeed scroll less for the same input; for example, pos 2 and
        // speed 0.5 move each object 1 unit left.
        float distance = pos * _moveSpeed;
        for (int i = 0; i < _placedObjects.Count; i++)
        {
            _placedObjects[i].transform.localPosition = new Vector3(_placedObjects[i].transform.localPosition.x - distance, _placedObjects[i].transform.localPosition.y, _placedObjects[i].transform.localPosition.z);
            //카메라 왼쪽 끝으로 넘어갔을 경우
            if (_placedObjects[i].transform.localPosition.x < -(0.5f + _placedObjects[i]._imgSize.x))
            {
                // Moves the object right by a random gap plus the rightmost start x, so with x -3,
                // a gap of 1 and _testLastPos 10 it lands at 8.
                _placedObjects[i].transform.localPosition = new Vector3(_placedObjects[i].transform.localPosition.x + UnityEngine.Random.Range(_testLastGapMin, _testLastGapMax) + _testLastPos, _placedObjects[i].transform.localPosition.y, _placedObjects[i].transform.localPosition.z);
            }
        }
    }
    //test
    public GameObject[] _testlist;
    public float _testLastGapMin;
    public float _testLastGapMax;
    /// <summary>
    /// Set only in Start, to the largest child local x found there.
    /// </summary>
    float _testLastPos;
}
