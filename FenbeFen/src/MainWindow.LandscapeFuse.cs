/*
 * Builds a fixed path of 258 points in the window's shared fusePoints collection, listed in path
 * order from (319,357) to (234,210) in unscaled units. The single method here multiplies each
 * literal x and y by resolutionXMultiplier at the moment it runs, so that field needs its final
 * value before the call. The Point values stored then do not follow later changes to the
 * multiplier. Nothing here clears fusePoints first, so the new points are added after whatever
 * entries it already holds. Consecutive entries differ by at most one unscaled unit on each axis,
 * so walking the list index by index never jumps more than one unit per axis.
 */
using System.Windows;
using System.Windows.Controls;
using System.Media;
using IrrKlang;

namespace FenbeFen
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Runs straight through with no branches or loops: 258 Add calls, each wrapping two
        /// integer literals that are both scaled by resolutionXMultiplier, called the multiplier
        /// below. Because one multiplier scales both axes, the path keeps its proportions. It
        /// scales about the origin (0,0), not about its own centre, so a larger multiplier also
        /// moves the path further from the origin. With a multiplier of 2 the first point is stored
        /// as (638,714). With 0 every point collapses onto (0,0), and a negative multiplier mirrors
        /// the path through the origin.
        /// </summary>
        private void provisionFuse()
        {
            // Index 0, the start of the path. From here through index 170, at (293,187), y falls
            // by exactly one on every entry, while x stays put for a run and then drops by one.
            // Runs of equal x are short near the start, with five points at 319, three at 318 and
            // two at 317, and grow longer later. As y falls, the line bends from a slant toward
            // vertical.
            fusePoints.Add(new System.Windows.Point(319 * resolutionXMultiplier, 357 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(319 * resolutionXMultiplier, 356 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(319 * resolutionXMultiplier, 355 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(319 * resolutionXMultiplier, 354 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(319 * resolutionXMultiplier, 353 * resolutionXMultiplier));
            // The column change from 319 to 318 happens on the same step as the drop in y, so
            // (319,353) to (318,352) is a diagonal hop about 1.41 multipliers long. Steps within a
            // run are exactly one multiplier long. At a multiplier of 2 that is about 2.83 against
            // 2.
            fusePoints.Add(new System.Windows.Point(318 * resolutionXMultiplier, 352 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(318 * resolutionXMultiplier, 351 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(318 * resolutionXMultiplier, 350 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(317 * resolutionXMultiplier, 349 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(317 * resolutionXMultiplier, 348 * resolutionXMultiplier));
            // Two points per column at x 317 and 316 make this the shallowest part of the climb.
            // From (318,350) to (316,346), x falls one unit for every two units of y.
            fusePoints.Add(new System.Windows.Point(316 * resolutionXMultiplier, 347 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(316 * resolutionXMultiplier, 346 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(315 * resolutionXMultiplier, 345 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(315 * resolutionXMultiplier, 344 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(315 * resolutionXMultiplier, 343 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(314 * resolutionXMultiplier, 342 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(314 * resolutionXMultiplier, 341 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(314 * resolutionXMultiplier, 340 * resolutionXMultiplier));
            // From x 313 onward the runs lengthen: four points at 313, five at 312 and seven at
            // 311 (y 330 to 324). The path grows steeper as y keeps falling.
            fusePoints.Add(new System.Windows.Point(313 * resolutionXMultiplier, 339 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(313 * resolutionXMultiplier, 338 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(313 * resolutionXMultiplier, 337 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(313 * resolutionXMultiplier, 336 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(312 * resolutionXMultiplier, 335 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(312 * resolutionXMultiplier, 334 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(312 * resolutionXMultiplier, 333 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(312 * resolutionXMultiplier, 332 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(312 * resolutionXMultiplier, 331 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(311 * resolutionXMultiplier, 330 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(311 * resolutionXMultiplier, 329 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(311 * resolutionXMultiplier, 328 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(311 * resolutionXMultiplier, 327 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(311 * resolutionXMultiplier, 326 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(311 * resolutionXMultiplier, 325 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(311 * resolutionXMultiplier, 324 * resolutionXMultiplier));
            // Run lengths are not steady. After seven points at 311 come only three at 310 (y 323
            // to 321), then five at 309 and seven at 308, so the slope wavers instead of changing
            // smoothly.
            fusePoints.Add(new System.Windows.Point(310 * resolutionXMultiplier, 323 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(310 * resolutionXMultiplier, 322 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(310 * resolutionXMultiplier, 321 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(309 * resolutionXMultiplier, 320 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(309 * resolutionXMultiplier, 319 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(309 * resolutionXMultiplier, 318 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(309 * resolutionXMultiplier, 317 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(309 * resolutionXMultiplier, 316 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(308 * resolutionXMultiplier, 315 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(308 * resolutionXMultiplier, 314 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(308 * resolutionXMultiplier, 313 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(308 * resolutionXMultiplier, 312 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(308 * resolutionXMultiplier, 311 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(308 * resolutionXMultiplier, 310 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(308 * resolutionXMultiplier, 309 * resolutionXMultiplier));
            // Eleven points at x 307, y 308 down to 298. The runs after it hold ten points at 306
            // and eight at 305, then comes the long run at 304.
            fusePoints.Add(new System.Windows.Point(307 * resolutionXMultiplier, 308 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(307 * resolutionXMultiplier, 307 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(307 * resolutionXMultiplier, 306 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(307 * resolutionXMultiplier, 305 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(307 * resolutionXMultiplier, 304 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(307 * resolutionXMultiplier, 303 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(307 * resolutionXMultiplier, 302 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(307 * resolutionXMultiplier, 301 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(307 * resolutionXMultiplier, 300 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(307 * resolutionXMultiplier, 299 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(307 * resolutionXMultiplier, 298 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(306 * resolutionXMultiplier, 297 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(306 * resolutionXMultiplier, 296 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(306 * resolutionXMultiplier, 295 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(306 * resolutionXMultiplier, 294 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(306 * resolutionXMultiplier, 293 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(306 * resolutionXMultiplier, 292 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(306 * resolutionXMultiplier, 291 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(306 * resolutionXMultiplier, 290 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(306 * resolutionXMultiplier, 289 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(306 * resolutionXMultiplier, 288 * resolutionXMultiplier));
            // Eight points at x 305, y 287 to 280. The hop into it from (306,288) is diagonal, as
            // is every change of x in this opening climb.
            fusePoints.Add(new System.Windows.Point(305 * resolutionXMultiplier, 287 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(305 * resolutionXMultiplier, 286 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(305 * resolutionXMultiplier, 285 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(305 * resolutionXMultiplier, 284 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(305 * resolutionXMultiplier, 283 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(305 * resolutionXMultiplier, 282 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(305 * resolutionXMultiplier, 281 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(305 * resolutionXMultiplier, 280 * resolutionXMultiplier));
            // The longest run of equal x in the list: twenty-five points at x 304, y 279 down to
            // 255, indices 78 to 102. Over this stretch the path is exactly vertical, and every
            // hop is one multiplier long.
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 279 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 278 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 277 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 276 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 275 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 274 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 273 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 272 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 271 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 270 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 269 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 268 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 267 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 266 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 265 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 264 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 263 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 262 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 261 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 260 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 259 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 258 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 257 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 256 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 255 * resolutionXMultiplier));
            // From here to y 214, x no longer only decreases. The columns go 303, 302, back up to
            // 303, down to 301, then out to 305. Code that relies on x never growing from one
            // entry to the next would not hold past this point.
            fusePoints.Add(new System.Windows.Point(303 * resolutionXMultiplier, 254 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(303 * resolutionXMultiplier, 253 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(303 * resolutionXMultiplier, 252 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(303 * resolutionXMultiplier, 251 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(302 * resolutionXMultiplier, 250 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(302 * resolutionXMultiplier, 249 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(302 * resolutionXMultiplier, 248 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(302 * resolutionXMultiplier, 247 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(302 * resolutionXMultiplier, 246 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(302 * resolutionXMultiplier, 245 * resolutionXMultiplier));
            // (302,245) to (303,244) is the first hop in the list where x increases. It is
            // diagonal, about 1.41 multipliers long.
            fusePoints.Add(new System.Windows.Point(303 * resolutionXMultiplier, 244 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(303 * resolutionXMultiplier, 243 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(303 * resolutionXMultiplier, 242 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(302 * resolutionXMultiplier, 241 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(302 * resolutionXMultiplier, 240 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(302 * resolutionXMultiplier, 239 * resolutionXMultiplier));
            // Six points at x 301 (y 238 to 233) form the leftmost column of this wobble before x
            // turns right again.
            fusePoints.Add(new System.Windows.Point(301 * resolutionXMultiplier, 238 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(301 * resolutionXMultiplier, 237 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(301 * resolutionXMultiplier, 236 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(301 * resolutionXMultiplier, 235 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(301 * resolutionXMultiplier, 234 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(301 * resolutionXMultiplier, 233 * resolutionXMultiplier));
            // x now steps right one column every four points, through 302, 303 and 304, until the
            // run of seven at 305. Each column change again falls on a diagonal hop.
            fusePoints.Add(new System.Windows.Point(302 * resolutionXMultiplier, 232 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(302 * resolutionXMultiplier, 231 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(302 * resolutionXMultiplier, 230 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(302 * resolutionXMultiplier, 229 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(303 * resolutionXMultiplier, 228 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(303 * resolutionXMultiplier, 227 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(303 * resolutionXMultiplier, 226 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(303 * resolutionXMultiplier, 225 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 224 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 223 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 222 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 221 * resolutionXMultiplier));
            // x 305, y 220 to 214, is the furthest right the path reaches after the opening climb
            // leaves 319 behind. No later entry has x above 305.
            fusePoints.Add(new System.Windows.Point(305 * resolutionXMultiplier, 220 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(305 * resolutionXMultiplier, 219 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(305 * resolutionXMultiplier, 218 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(305 * resolutionXMultiplier, 217 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(305 * resolutionXMultiplier, 216 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(305 * resolutionXMultiplier, 215 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(305 * resolutionXMultiplier, 214 * resolutionXMultiplier));
            // x turns back leftward and the runs shorten: four points at 304, three at 303 and two
            // at 302. The path starts curving toward its smallest y values.
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 213 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 212 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 211 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(304 * resolutionXMultiplier, 210 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(303 * resolutionXMultiplier, 209 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(303 * resolutionXMultiplier, 208 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(303 * resolutionXMultiplier, 207 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(302 * resolutionXMultiplier, 206 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(302 * resolutionXMultiplier, 205 * resolutionXMultiplier));
            // Five points at x 301 (y 204 to 200) break the shortening pattern. After them the
            // runs drop back to three points at 300 and 299 and two at 298.
            fusePoints.Add(new System.Windows.Point(301 * resolutionXMultiplier, 204 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(301 * resolutionXMultiplier, 203 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(301 * resolutionXMultiplier, 202 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(301 * resolutionXMultiplier, 201 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(301 * resolutionXMultiplier, 200 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(300 * resolutionXMultiplier, 199 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(300 * resolutionXMultiplier, 198 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(300 * resolutionXMultiplier, 197 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(299 * resolutionXMultiplier, 196 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(299 * resolutionXMultiplier, 195 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(299 * resolutionXMultiplier, 194 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(298 * resolutionXMultiplier, 193 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(298 * resolutionXMultiplier, 192 * resolutionXMultiplier));
            // From (298,192) to (293,187) every hop is diagonal, one unit left and one unit lower
            // in y. These five hops, each about 1.41 multipliers long, run at 45 degrees between
            // the vertical climb and the horizontal top.
            fusePoints.Add(new System.Windows.Point(297 * resolutionXMultiplier, 191 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(296 * resolutionXMultiplier, 190 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(295 * resolutionXMultiplier, 189 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(294 * resolutionXMultiplier, 188 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(293 * resolutionXMultiplier, 187 * resolutionXMultiplier));
            // Past (293,187) the path is mainly horizontal: x drops by one on every entry, but y
            // falls only every two or three entries. There are two points at y 187, two at 186,
            // three at 185 and three at 184.
            fusePoints.Add(new System.Windows.Point(292 * resolutionXMultiplier, 187 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(291 * resolutionXMultiplier, 186 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(290 * resolutionXMultiplier, 186 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(289 * resolutionXMultiplier, 185 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(288 * resolutionXMultiplier, 185 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(287 * resolutionXMultiplier, 185 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(286 * resolutionXMultiplier, 184 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(285 * resolutionXMultiplier, 184 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(284 * resolutionXMultiplier, 184 * resolutionXMultiplier));
            // y reaches 183, the smallest y anywhere in the list, and holds there for 32 points
            // while x runs from 283 to 252 (indices 180 to 211). Every hop in this run is
            // horizontal and one multiplier long.
            fusePoints.Add(new System.Windows.Point(283 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(282 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(281 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(280 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(279 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(278 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(277 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(276 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(275 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(274 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(273 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(272 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(271 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(270 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(269 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(268 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(267 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(266 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(265 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(264 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(263 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(262 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(261 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(260 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(259 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(258 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(257 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(256 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(255 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(254 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(253 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 183 * resolutionXMultiplier));
            // (252,184) shares x 252 with the entry before it. From this hop through index 255, x
            // and y never change on the same step. The turn back toward larger y is drawn as a
            // staircase of separate one-unit horizontal and vertical moves. Every hop in that
            // stretch is exactly one multiplier long, unlike the diagonal column changes earlier
            // in the list.
            fusePoints.Add(new System.Windows.Point(252 * resolutionXMultiplier, 184 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(251 * resolutionXMultiplier, 184 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(250 * resolutionXMultiplier, 184 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(249 * resolutionXMultiplier, 184 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(248 * resolutionXMultiplier, 184 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(247 * resolutionXMultiplier, 184 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(246 * resolutionXMultiplier, 184 * resolutionXMultiplier));
            // The horizontal treads of the staircase shorten as y grows. There are seven points at
            // y 184 (x 252 to 246), four at 185, three each at 186, 187 and 188, then two at 189.
            fusePoints.Add(new System.Windows.Point(246 * resolutionXMultiplier, 185 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(245 * resolutionXMultiplier, 185 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(244 * resolutionXMultiplier, 185 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(243 * resolutionXMultiplier, 185 * resolutionXMultiplier));
            // Each rise in y here happens on its own step with x unchanged, as in (243,185) to
            // (243,186). This is what keeps the staircase free of diagonal hops.
            fusePoints.Add(new System.Windows.Point(243 * resolutionXMultiplier, 186 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(242 * resolutionXMultiplier, 186 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(241 * resolutionXMultiplier, 186 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(241 * resolutionXMultiplier, 187 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(240 * resolutionXMultiplier, 187 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(239 * resolutionXMultiplier, 187 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(239 * resolutionXMultiplier, 188 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(238 * resolutionXMultiplier, 188 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(237 * resolutionXMultiplier, 188 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(237 * resolutionXMultiplier, 189 * resolutionXMultiplier));
            // Around (236,189) the staircase swings from mostly horizontal to mostly vertical.
            // From here on, x changes only by single sideways steps between runs of several points
            // with the same x.
            fusePoints.Add(new System.Windows.Point(236 * resolutionXMultiplier, 189 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(236 * resolutionXMultiplier, 190 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(236 * resolutionXMultiplier, 191 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(235 * resolutionXMultiplier, 191 * resolutionXMultiplier));
            // y now grows by one per point at x 235, from 192 through 199. This is the opposite
            // direction to the opening climb, where y fell from 357.
            fusePoints.Add(new System.Windows.Point(235 * resolutionXMultiplier, 192 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(235 * resolutionXMultiplier, 193 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(235 * resolutionXMultiplier, 194 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(235 * resolutionXMultiplier, 195 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(235 * resolutionXMultiplier, 196 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(235 * resolutionXMultiplier, 197 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(235 * resolutionXMultiplier, 198 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(235 * resolutionXMultiplier, 199 * resolutionXMultiplier));
            // x moves to 234, the smallest x anywhere in the list, and y keeps growing through 207
            // over nine points.
            fusePoints.Add(new System.Windows.Point(234 * resolutionXMultiplier, 199 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(234 * resolutionXMultiplier, 200 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(234 * resolutionXMultiplier, 201 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(234 * resolutionXMultiplier, 202 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(234 * resolutionXMultiplier, 203 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(234 * resolutionXMultiplier, 204 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(234 * resolutionXMultiplier, 205 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(234 * resolutionXMultiplier, 206 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(234 * resolutionXMultiplier, 207 * resolutionXMultiplier));
            // A sideways step back to x 235 holds for two points (y 207 and 208) before x returns
            // to 234. As near y 244, x is not monotonic here, so the path can move right as well
            // as left.
            fusePoints.Add(new System.Windows.Point(235 * resolutionXMultiplier, 207 * resolutionXMultiplier));
            fusePoints.Add(new System.Windows.Point(235 * resolutionXMultiplier, 208 * resolutionXMultiplier));
            // (235,208) to (234,209) is the only diagonal hop after index 211, about 1.41
            // multipliers long.
            fusePoints.Add(new System.Windows.Point(234 * resolutionXMultiplier, 209 * resolutionXMultiplier));
            // Last entry, index 257; at a multiplier of 2 it is stored as (468,420). Before
            // scaling, the whole path fits in x 234 to 319 and y 183 to 357, an 85 by 174 box. At
            // a multiplier of 2 that box becomes 170 by 348 and spans (468,366) to (638,714).
            fusePoints.Add(new System.Windows.Point(234 * resolutionXMultiplier, 210 * resolutionXMultiplier));
        }
    }
}
