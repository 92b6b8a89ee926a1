/*
 * Serializable data for one car, whose lock state is persisted through PlayerPrefsPlus under a key
 * built from carId.
 */
using UnityEngine;

[System.Serializable]
public class CarBase
{
    public int carId;

    public GameObject menuCar;
    public GameObject gameCar;

    public string carName;
    public int priceDollar;
    public int priceGem;

    public string iosProductId;
    public string googleProductId;

    [SerializeField]
    private bool _isLocked = true;

    public bool IsLocked
    {
        get
        {
            // For carId 3 the key is car3isLocked, and each read refreshes the cached field from
            // storage.
            string key = "car" + carId.ToString() + "isLocked";
            _isLocked = PlayerPrefsPlus.Instance.GetBool(key);
            return _isLocked;
        }
        set
        {
            string key = "car" + carId.ToString() + "isLocked";
            PlayerPrefsPlus.Instance.SetBool(key, value);
            _isLocked = value;
        }
    }

		public void Reset()
		{
			// Reset leaves only car 0 unlocked and locks every other car.
			if(carId == 0){
				IsLocked = false;
			}else{
				IsLocked = true;
			}
		}
}
