/*
 * Wraps one or more cars as a list entry. With an empty title it displays as its first car;
 * otherwise it displays as a banner-style heading built from the title.
 */
using System;
using System.Collections.Generic;
using Brarelor.WELVALIX;

namespace Brarelor
{
    class CarItem
    {
        internal List<Car> cars;
        internal String title = "";
        
        internal CarItem()
        {
            this.cars = new List<Car>();
        }
        internal CarItem(Car car)
        {
            this.cars = new List<Car>();
            this.cars.Add(car);
        }
        internal CarItem(List<Car> cars)
        {
            this.cars = new List<Car>();
            this.cars.AddRange(cars);
        }


        public override string ToString()
        {
            // An untitled item needs at least one car, because cars[0] throws on an empty list.
            if (title == "")
                return cars[0].ToString();
            return "=== " + title + " ===================";
        }
    }
}
