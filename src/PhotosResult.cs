/*
 * Gives each photo slot a different random photo sprite at start. On request, it enables each
 * photo's scale tween in turn, 0.15 seconds apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class PhotosResult : MonoBehaviour {
    [SerializeField] private UISprite[] _photos;

    // Use this for initialization
    void Start() {
        List<int> randomIntegers = new List<int>(_photos.Length);
        for (int i = 0; i < _photos.Length; i++) {
            // The integer Range excludes 10, so values run from 1 to 9. Repeats are redrawn, so
            // the array should hold at most nine photos.
            int randomInt = UnityEngine.Random.Range(1, 10);
            while(randomIntegers.Contains(randomInt)){
                randomInt = UnityEngine.Random.Range(1, 10);
            }
            _photos[i].spriteName = string.Format("PhotoHunting_Photo_{0}", randomInt);
            randomIntegers.Add(randomInt);
        }
    }

    public void showPhotos(){
        StartCoroutine(scalePhotos());
    }
    IEnumerator scalePhotos(){
        foreach(var photo in _photos){
            photo.GetComponent<TweenScale>().enabled = true;
            yield return new WaitForSeconds(0.15f);
        }
    }
}
