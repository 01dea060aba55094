/*
 * Loads the catalogue asset named VehicleData from Resources on first access to Instance, then
 * caches it. Each entry pairs a car controller with a price, a KMToUnlock threshold and an
 * unlocked flag.
 */
using System;
using UnityEngine;

public class VehicleData : ScriptableObject
{

    public static VehicleData instance;


    public static VehicleData Instance
    {


        get
        {


            if (instance == null)
            {
                instance = Resources.Load("VehicleData") as VehicleData;
            }


            return instance;


        }

    }


    [Serializable]
    public class Vehicles
    {


        public RCC_CarControllerV3 vehicle;
        public int price;
        public int KMToUnlock;
        public bool unlocked;


    }

    public Vehicles[] vehicles;


}
